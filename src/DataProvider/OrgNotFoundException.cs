using System;

namespace RenneDor.Dornevik.DataProvider
{
    /// <summary>
    /// Thrown when no org, or more than one, has the name asked for.
    /// </summary>
    public class OrgNotFoundException : Exception
    {
        public OrgNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
