/*
 * Identifies a notification by id and type; together they form its read-flag key.
 */
namespace Core.Notifications
{
    public class Notification
    {
        public readonly string id;
        public readonly string type;

        public Notification(string id, string type)
        {
            this.id = id;
            this.type = type;
        }
    }
}
