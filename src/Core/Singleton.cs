namespace RenneDor.Dornevik.Core
{
    /// <summary>
    /// Holds the one instance of T that the library's caller puts here, e.g.
    /// Singleton&lt;IFeedRepository&gt;.Instance = new FeedRepository();
    /// </summary>
    public static class Singleton<T>
    {
        public static T Instance { get; set; }
    }
}
