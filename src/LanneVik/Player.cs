/*
 * Player data: an id and an array of acquisition entries, each holding a campaign hash.
 */
namespace LanneVik
{
    public class Player
    {
        public string id;
        public Acquisition[] acquisition;

        public class Acquisition
        {
            public string campaignHash;
        }
    }
}
