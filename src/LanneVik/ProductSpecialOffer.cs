/*
 * Data for a special offer: the product codes, display texts, a location, a show limit and a
 * cooldown field named in minutes.
 */
namespace LanneVik
{
    public class ProductSpecialOffer
    {
        public string objectID;
        public string location;
        public int maxShows;
        public int cooldownMinutes;
        public string productCode;
        public string oldProductCode;
        public string title;
        public string subtitle;
        public string body;
        public string previousPricingDescriptor;
        public string currentPricingDescriptor;
    }
}
