namespace Lorrorio.LocalNotifications
{
    /// <summary>
    /// A local notification to post: Delay is in seconds from now, RepeatInterval 0 posts it once.
    /// </summary>
    public class Notification
    {
        public int Id;
        public int TypeId;
        public string Title;
        public string Message;
        public string Tag;
        public double Delay;
        public int RepeatInterval;
    }
}
