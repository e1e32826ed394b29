namespace RenneDor.Dornevik.BusinessObjects.Enumeration
{
    /// <summary>
    /// The kind of a search key stored by HzPyRepository: a game role's name or an org's name.
    /// </summary>
    public enum KeyType
    {
        Pinyin,
        Org
    }
}
