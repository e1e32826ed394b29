namespace RenneDor.Dornevik.BusinessObjects.Enumeration
{
    /// <summary>
    /// What a comment belongs to; its name is stored in Comment.CIdType.
    /// </summary>
    public enum CommentType
    {
        blog,
        reply
    }
}
