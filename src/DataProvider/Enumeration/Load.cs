namespace RenneDor.Dornevik.DataProvider.Enumeration
{
    /// <summary>
    /// Whether a list loads its related entities with it.
    /// </summary>
    public enum Load
    {
        None,
        All
    }
}
