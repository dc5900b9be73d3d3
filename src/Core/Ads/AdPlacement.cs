/*
 * An immutable holder that pairs an ad placement name with the reward name and amount it grants.
 * The values can only be read through getters.
 */
namespace Core.Ads
{
    public class AdPlacement
    {
        string rewardName;
        int rewardAmount;
        string placementName;

        /// <summary>
        /// Arguments come in the order placement, reward name, amount, which is also the order
        /// ToString prints them.
        /// </summary>
        public AdPlacement( string placementName, string rewardName, int rewardAmount )
        {
            this.placementName = placementName;
            this.rewardName = rewardName;
            this.rewardAmount = rewardAmount;
        }
        public string getRewardName()
        {
            return this.rewardName;
        }
        public int getRewardAmount()
        {
            return this.rewardAmount;
        }
        public string getPlacementName()
        {
            return this.placementName;
        }
        public override string ToString()
        {
            // Joins the three fields with " : ". For example, new AdPlacement("a", "b", 5) prints
            // "a : b : 5".
            return placementName + " : " + rewardName + " : " + rewardAmount;
        }
    }
}
