namespace Dalvoza.Android
{
    /// <summary>
    /// One message shown in a system notification, kept as JSON under BaseApp.KeyNotifications so
    /// later notifications can list the earlier ones.
    /// </summary>
    public class Notification
    {
        public enum NotificationType { Local, Push }

        public string ContactID { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
        public string AvatarUrl { get; set; }
        public int AvatarFailedResource { get; set; }
        /// <summary>Milliseconds since the Unix epoch.</summary>
        public long Timestamp { get; set; }
        public NotificationType Type { get; set; }
    }
}
