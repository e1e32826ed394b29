/*
 * Reads and deletes UserStatus rows for one user, opening and disposing a new RepositoryContext in
 * every call, so the methods share no state. GetAllByUserId returns one page of statuses, newest
 * first. GetAllByUserIdCount gives the total number of rows, which a caller can use to work out
 * how many pages there are.
 */
using System.Collections.Generic;
using System.Linq;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.BusinessObjects.Enumeration;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class MoodRepository : IMoodRepository
    {
        #region IMoodRepository Members

        /// <summary>
        /// Sorts by UpdateTime descending before paging, so startIndex 20 with count 10 yields the
        /// 21st to 30th most recent statuses; ToList runs the query before the context is disposed.
        /// </summary>
        public List<UserStatus> GetAllByUserId(int userId, int startIndex, int count)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                return context.GetTable<UserStatus>().Where(s => s.UserId == userId)
                    .OrderByDescending(s => s.UpdateTime)
                    .Skip(startIndex)
                    .Take(count).ToList();
            }
        }

        public int GetAllByUserIdCount(int userId)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                // Loads every matching row into a list and counts it in memory; the ordering has
                // no effect on the count.
                return context.GetTable<UserStatus>().Where(s => s.UserId == userId)
                    .OrderByDescending(s => s.UpdateTime).ToList().Count;
            }
        }

        public void DeleteUserStatus(int moodId)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                // SingleOrDefault throws if more than one row has this ID; if no row matches,
                // nothing is deleted and nothing is submitted.
                UserStatus status = context.GetTable<UserStatus>().SingleOrDefault(m => m.ID == moodId);
                if (status != null)
                {
                    context.GetTable<UserStatus>().DeleteOnSubmit(status);
                    context.SubmitChanges();
                }
            }
        }

        public UserStatus GetStatusById(int id)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                return context.GetTable<UserStatus>().Where(mood => mood.ID == id).SingleOrDefault();
            }
        }
        #endregion
    }
}
