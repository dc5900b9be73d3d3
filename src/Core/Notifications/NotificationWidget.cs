/*
 * Shows a badge when any of the given notifications is unread, and can mark them all read in the
 * same call.
 */
using System.Linq;
using Core.Utils;
using UnityEngine;

namespace Core.Notifications
{
    public class NotificationWidget : BaseBehaviour
    {
        [SerializeField] private GameObject m_badge;

        public void Configure(Notification[] notifications, bool markRead)
        {
            // Unread state is checked before marking, so with markRead the badge still shows this
            // time and hides only on the next Configure.
            bool showing = notifications.Any(notification => NotificationRefresher.Instance.IsUnread(notification));
            if (markRead)
            {
                NotificationRefresher.Instance.SetNotificationsRead(notifications);
            }
            m_badge.SetActive(showing);
        }

        public bool IsShowingNotification()
        {
            return m_badge.activeSelf;
        }
    }
}
