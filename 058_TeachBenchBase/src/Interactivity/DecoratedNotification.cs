/*
 * A Prism notification that adds an image, a header and a body text. The image can be looked up
 * from the application's resources using a NotificationIcon value.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TeachBench.Base.Interactivity
{
    public class DecoratedNotification : Notification
    {
        public DecoratedNotification()
        {
        }

        public DecoratedNotification(NotificationIcon icon)
        {
            Image = GetImageSourceForIconInfo(icon);
        }

        /// <summary>
        /// Maps each of the three icon values to an application resource key. This needs
        /// Application.Current, and FindResource throws if the key is not defined. Any other enum
        /// value throws ArgumentException.
        /// </summary>
        public static ImageSource GetImageSourceForIconInfo(NotificationIcon icon)
        {
            var app = Application.Current;
            switch (icon)
            {
                case NotificationIcon.Information:
                    return ((ImageSource)app.FindResource("InformationIcon"));
                case NotificationIcon.Warning:
                    return ((ImageSource)app.FindResource("WarningIcon"));
                case NotificationIcon.Error:
                    return ((ImageSource)app.FindResource("ErrorIcon"));
                default:
                    throw new ArgumentException("invalid icon identifier: " + icon);
            }
        }

        public ImageSource Image { get; set; }

        /// <summary>
        /// Exposes the inherited Title as a read-only property.
        /// </summary>
        public string TitleString
        {
            get { return base.Title; }
        }

        public string Header { get; set; }
        public string Text { get; set; }
    }
}
