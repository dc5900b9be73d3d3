/*
 * Holds the string identifiers for the key and skip currencies.
 */
namespace DrawIt
{
	public class Currencies
	{
		public const string CURRENCY_KEYS = "key";
		public const string CURRENCY_SKIPS = "skip";
	}
}
