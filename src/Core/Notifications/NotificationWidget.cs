using Core.Utils;
using UnityEngine;

namespace Core.Notifications
{
    public class NotificationWidget : BaseBehaviour
    {
        [SerializeField] private GameObject m_badge;

        private bool m_showing;

        public void Configure(Notification[] notifications, bool markRead)
        {
            m_showing = false;
            foreach (Notification notification in notifications)
            {
                m_showing |= NotificationRefresher.Instance.IsUnread(notification);
            }
            if (markRead)
            {
                NotificationRefresher.Instance.SetNotificationsRead(notifications);
            }
            m_badge.SetActive(m_showing);
        }

        public bool IsShowingNotification()
        {
            return m_showing;
        }
    }
}
