using UnityEngine;

namespace ElleLia.VF.Notification.Logic
{
    /// <summary>
    /// A plain notification: a text with an icon.
    /// </summary>
    public class DefaultNotification
    {
        public string Text { get; }
        public Sprite Icon { get; }

        public DefaultNotification(string p_text, Sprite p_icon)
        {
            Text = p_text;
            Icon = p_icon;
        }
    }
}
