/// <summary>
/// An empty serialisable class.
/// </summary>
[System.Serializable]
public class WordWeight
{
}
