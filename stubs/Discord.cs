// Stand-in for the Discord game SDK (the Discord client, a host program): presence updates answer
// Ok and the last activity is kept for the host to read.
namespace Discord
{
    public enum CreateFlags : ulong { NoRequireDiscord = 1 }
    public enum Result { Ok }
    public struct ActivityAssets { public string LargeImage, LargeText; }
    public struct ActivityTimestamps { public long Start; }
    public struct Activity
    {
        public string Details, State;
        public ActivityAssets Assets;
        public ActivityTimestamps Timestamps;
    }
    public class ActivityManager
    {
        public delegate void UpdateActivityHandler(Result result);
        /// <summary>Host side: the last activity sent, or null.</summary>
        public static Activity? lastActivity;
        public void UpdateActivity(Activity activity, UpdateActivityHandler callback)
        {
            lastActivity = activity;
            callback(Result.Ok);
        }
    }
    public class Discord : IDisposable
    {
        readonly ActivityManager activities = new();
        bool disposed;
        public Discord(long clientId, ulong flags) { }
        public ActivityManager GetActivityManager() => disposed ? throw new ObjectDisposedException("Discord") : activities;
        public void RunCallbacks() { if (disposed) throw new ObjectDisposedException("Discord"); }
        public void Dispose() => disposed = true;
    }
}
