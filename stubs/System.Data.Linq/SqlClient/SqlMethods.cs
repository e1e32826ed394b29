// Stand-in for LINQ to SQL's SqlMethods (System.Data.Linq.SqlClient) over EF Core and SQLite:
// Like is translated to SQL LIKE by the model that DataContext builds.
namespace System.Data.Linq.SqlClient
{
    public static class SqlMethods
    {
        /// <summary>SQL LIKE; it runs only inside a query.</summary>
        public static bool Like(string matchExpression, string pattern)
        {
            throw new NotSupportedException("SqlMethods.Like runs only inside a query.");
        }
    }
}
