/// <summary>
/// Holds the FTUE scheme enum and a serialisable group pairing a scheme with a code string.
/// </summary>
public class FTUEAB
{
    public enum FTUEGroupType
    {
        VIDEO,
        INTERACTIVE_FULL,
        INTERACTIVE_FIRST_HALF,
        INTERACTIVE_SECOND_HALF,
    }

    [System.Serializable]
    public class FTUEGroup
    {
        public FTUEGroupType scheme;
        public string code;
    }
}
