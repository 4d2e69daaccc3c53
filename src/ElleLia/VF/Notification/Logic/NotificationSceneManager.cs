using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Notification.Logic
{
    /// <summary>
    /// Shows notifications: logs the text and raises OnNotificationPrinted for whoever displays
    /// them (the HUD in the game, the host here).
    /// </summary>
    public class NotificationSceneManager : LogicManager<ISceneContainer>, INotificationSceneManager
    {
        public event Action<DefaultNotification> OnNotificationPrinted;

        public NotificationSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void Print(DefaultNotification p_notification)
        {
            Debug.Log(p_notification.Text);
            OnNotificationPrinted?.Invoke(p_notification);
        }
    }
}
