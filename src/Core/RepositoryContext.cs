using System.Data.Linq;

namespace RenneDor.Dornevik.Core.Repository
{
    /// <summary>
    /// The data context of every repository, opened on the database that ConnectionString names.
    /// </summary>
    public class RepositoryContext : DataContext
    {
        /// <summary>The setting for the database; by default the SQLite file Dornevik.db in the working folder.</summary>
        public static string ConnectionString { get; set; } = "Data Source=Dornevik.db";

        public RepositoryContext()
            : base(ConnectionString)
        {
        }
    }
}
