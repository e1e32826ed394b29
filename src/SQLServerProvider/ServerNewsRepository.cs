/*
 * Reads and writes ServerNews rows through LINQ to SQL. Each method opens its own
 * RepositoryContext and disposes it before returning, so no state or tracked entities carry over
 * between calls. Write methods queue deletes, inserts or property changes on that context and then
 * persist them with a single SubmitChanges. The list and count queries come in matching pairs with
 * identical filters, so a caller can fetch one page and also learn the total number of matches.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.BusinessObjects;

namespace RenneDor.Dornevik.SQLServerProvider
{
    /// <summary>
    /// Provides data access methods for server news.
    /// </summary>
    public class ServerNewsRepository : RepositoryBase, IServerNewsRepository
    {
        #region ServerNews

        /// <summary>
        /// Removes every row whose ID is in IDs with one SubmitChanges call; IDs that have no row
        /// are ignored, and an empty list deletes nothing.
        /// </summary>
        public void DelAll(List<int> IDs)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                IQueryable<ServerNews> newses = context.GetTable<ServerNews>().Where(s => IDs.Contains(s.ID));
                // ToList loads the matching rows into this context, so DeleteAllOnSubmit can queue
                // them for deletion before SubmitChanges runs.
                context.GetTable<ServerNews>().DeleteAllOnSubmit(newses.ToList());
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Queues every item for insert, then writes them all in one SubmitChanges call.
        /// </summary>
        public void InsertAll(List<ServerNews> serverNews)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                context.GetTable<ServerNews>().InsertAllOnSubmit(serverNews);
                context.SubmitChanges();
            }
        }

        public List<int> GetIDsByBlogIDAndTagType(int cID, int tagType)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                // Projecting to ID inside the query means only that column is read from each
                // matching row.
                IQueryable<int> ids = context.GetTable<ServerNews>().Where(t => t.cID == cID && t.TagType == tagType).Select(t => t.ID);

                return ids.ToList();
            }
        }

        /// <summary>
        /// Returns whole rows that match both cID and tagType, or an empty list if none match.
        /// </summary>
        public List<ServerNews> GetTagIDByBlogID(int cID, int tagType)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                IQueryable<ServerNews> serverNews = context.GetTable<ServerNews>().Where(t => t.cID == cID && t.TagType == tagType);

                return serverNews.ToList();
            }
        }

        /// <summary>
        /// Returns a bool instead of throwing. Single throws when no row or more than one row has
        /// the id, and any failure in the lookup or in SubmitChanges is caught and returned as
        /// false.
        /// </summary>
        public bool Delete(int id)
        {
            using (RepositoryContext context = new RepositoryContext())
            {

                try
                {
                    ServerNews serverNews = context.GetTable<ServerNews>().Where(s => s.ID == id).Single();

                    context.GetTable<ServerNews>().DeleteOnSubmit(serverNews);
                    context.SubmitChanges();

                    return true;
                }
                catch { return false; }
            }
        }

        /// <summary>
        /// Sets the same Title, Content and Access on every row that matches cID and tagType; if no
        /// row matches, SubmitChanges has nothing to write.
        /// </summary>
        public void UpdateByBlogID(int cID, int tagType, string title, string content, int access)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                IQueryable<ServerNews> serverNews = context.GetTable<ServerNews>().Where(s => s.cID == cID && s.TagType == tagType);
                // Enumerating runs the query, and the context tracks each loaded row, so the
                // assignments below become updates at SubmitChanges.
                foreach (var item in serverNews)
                {
                    item.Title = title;
                    item.Content = content;
                    item.Access = access;
                }

                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns one page of a server's news whose UpdateDate lies strictly between the two dates
        /// and whose TagName contains tagName; for example, startIndex 20 and count 10 skip 20
        /// matches and return at most the next 10.
        /// </summary>
        public List<ServerNews> GetServerNewsListByTagName(string tagName, int serverId, DateTime startDate, DateTime endDate, int startIndex, int count)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                List<ServerNews> newses = context.GetTable<ServerNews>().
                                        Where(s => s.ServerID == serverId && s.UpdateDate > startDate && s.UpdateDate < endDate && s.TagName.Contains(tagName)).
                                        Skip(startIndex).Take(count).
                                        ToList();

                return newses;
            }
        }

        /// <summary>
        /// Uses the same filter as GetServerNewsListByTagName, so the caller can work out the page
        /// count; rows dated exactly on either bound are excluded.
        /// </summary>
        public int GetServerNewsCountByTagName(string tagName, int serverId, DateTime startDate, DateTime endDate)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                int count = context.GetTable<ServerNews>().
                                        Where(s => s.ServerID == serverId && s.UpdateDate > startDate && s.UpdateDate < endDate && s.TagName.Contains(tagName)).
                                        Count();

                return count;
            }
        }

        /// <summary>
        /// Pages in the same way as GetServerNewsListByTagName, but matches the exact TagID instead
        /// of a substring of TagName.
        /// </summary>
        public List<ServerNews> GetServerNewsList(int tagID, int serverId, DateTime startDate, DateTime endDate, int startIndex, int count)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                List<ServerNews> newses = context.GetTable<ServerNews>().
                                        Where(s => s.ServerID == serverId && s.UpdateDate > startDate && s.UpdateDate < endDate && s.TagID == tagID).
                                        Skip(startIndex).Take(count).
                                        ToList();

                return newses;
            }
        }

        /// <summary>
        /// Counterpart to GetServerNewsList with the same filter; it returns only the count and
        /// does not load the rows.
        /// </summary>
        public int GetServerNewsCount(int tagID, int serverId, DateTime startDate, DateTime endDate)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                int count = context.GetTable<ServerNews>().
                                        Where(s => s.ServerID == serverId && s.UpdateDate > startDate && s.UpdateDate < endDate && s.TagID == tagID).
                                        Count();

                return count;
            }
        }
        #endregion
    }
}
