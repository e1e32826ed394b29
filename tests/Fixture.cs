/*
 * Gives each test its own SQLite database. The constructor points the static connection string at
 * a new temporary file and builds the schema there. The helpers open a short-lived context for
 * each call to insert or read rows, and Dispose deletes the file. The connection string is static
 * and shared by every test, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenneDor.Dornevik.Tests
{
    /// <summary>
    /// Each test gets a fresh SQLite file, created from the mappings, and rows it adds itself.
    /// </summary>
    public abstract class DbTest : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        protected DbTest()
        {
            // Pooling is off so that no pooled connection keeps the file open when Dispose deletes
            // it.
            RepositoryContext.ConnectionString = "Data Source=" + file + ";Pooling=False";
            using (var db = new RepositoryContext())
            {
                db.CreateDatabase();
            }
        }

        /// <summary>
        /// All dates fall in 2010, so Day(3, 5) is 5 March 2010.
        /// </summary>
        protected static DateTime Day(int month, int day) => new DateTime(2010, month, day);

        protected static void Add<T>(params T[] rows) where T : class
        {
            using (var db = new RepositoryContext())
            {
                db.GetTable<T>().InsertAllOnSubmit(rows);
                db.SubmitChanges();
            }
        }

        protected static T[] Rows<T>() where T : class
        {
            using (var db = new RepositoryContext())
            {
                // ToArray runs the query while the context is still open, before the using block
                // disposes it.
                return db.GetTable<T>().ToArray();
            }
        }

        /// <summary>Users with the given ids, named "user" + id.</summary>
        protected static void Users(params int[] ids) => Add(ids.Select(id => new User { ID = id, TrueName = "user" + id }).ToArray());

        /// <summary>Game 1 "Warcraft" with servers 1 "North" and 2 "South".</summary>
        protected static void GameWithServers()
        {
            Add(new Game { ID = 1, Name = "Warcraft" });
            Add(new Server { ID = 1, Name = "North", GameId = 1 }, new Server { ID = 2, Name = "South", GameId = 1 });
        }

        public void Dispose() => File.Delete(file);
    }
}
