/// <summary>
/// Cross promotion placements, matched by name against each promotion's location text.
/// </summary>
public enum CrossPromotionLocations
{
    AMBIENT,
    FEATURED,
    INTERSTITIAL
}
