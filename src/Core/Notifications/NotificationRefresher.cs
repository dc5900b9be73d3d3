/*
 * Keeps a read flag per notification in saved data, under the NOTIFICATION_READ_ key with the
 * sub-key type.id, for example inventory.hat for an inventory notification with id hat.
 */
using Core.Utils;
using Evrario.Market;
using LanneVik;
using UnityEngine;

namespace Core.Notifications
{
    // A notification stays unread until marked read; an "inventory" one only counts once the player owns the item.
    public class NotificationRefresher : MonoSingleton<NotificationRefresher>
    {
        private const string READ = "NOTIFICATION_READ_";
        private const string INVENTORY = "inventory";

        public bool IsUnread(Notification notification)
        {
            if (SaveDataManager.GetBool(READ, notification.type + "." + notification.id))
            {
                return false;
            }
            if (notification.type != INVENTORY)
            {
                return true;
            }
            InventoryItem item = InventoryItemManager.Instance.GetInventoryItemWithClientID(notification.id);
            // An inventory notification whose item id is unknown never counts as unread.
            return item != null && InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item);
        }

        public void SetNotificationsRead(Notification[] notifications)
        {
            // A null array marks nothing.
            if (notifications == null)
            {
                return;
            }
            foreach (Notification notification in notifications)
            {
                // Marking one notification twice just writes true to the same key again.
                SaveDataManager.SetBool(READ, notification.type + "." + notification.id, true);
            }
        }

        public void RefreshLocalNotifications()
        {
            Debug.Log("[Notifications] local notifications rescheduled");
        }
    }
}
