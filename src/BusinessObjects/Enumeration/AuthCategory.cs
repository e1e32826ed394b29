namespace RenneDor.Dornevik.BusinessObjects.Enumeration
{
    /// <summary>
    /// The category of a permission row (IndividualPopedom.Category); stored as its int value.
    /// </summary>
    public enum AuthCategory
    {
    }
}
