/*
 * Adds extension methods on Player that look up one entry in its acquisition array.
 */
namespace LanneVik
{
	public static class PlayerExtensions
	{
		public static Player.Acquisition GetAcquisitionWithCampaignHash(this Player obj, string campaignHash)
		{
			if (obj.acquisition != null && obj.acquisition.Length > 0)
			{
				for (int i = 0; i < obj.acquisition.Length; i++)
				{
					Player.Acquisition acquisition = obj.acquisition[i];
					// Null entries are skipped, and the first matching hash in array order is
					// returned.
					if (acquisition != null && acquisition.campaignHash == campaignHash)
					{
						return acquisition;
					}
				}
			}
			// A null or empty array, or no match, returns null.
			return null;
		}
		public static Player.Acquisition GetOrganicAcquisition(this Player obj)
		{
			return null;
		}
	}
}
