namespace ElleLia.VF.Notification.Logic
{
    public interface INotificationSceneManager
    {
        /// <summary>
        /// Shows the notification to the player.
        /// </summary>
        void Print(DefaultNotification p_notification);
    }
}
