/*
 * Reads and writes per-user access levels stored as IndividualPopedom rows, one integer Access
 * value per user and category. Each method opens and disposes its own RepositoryContext, so no
 * state carries from one call to the next.
 */
using System.Linq;
using System.Collections.Generic;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.DataProvider;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class AuthRepository : RepositoryBase, IAuthRepository
    {
        public List<IndividualPopedom> GetAuth(int userid)
        {
            using (RepositoryContext resource = new RepositoryContext())
            {
                var search =
                    from individualPD in resource.GetTable<IndividualPopedom>().Where(individualPD => individualPD.UserId == userid)
                    select individualPD;

                // ToList runs the query now, while the context is still open; a deferred query
                // returned past the using block would run against a disposed context.
                return search.ToList();
            }
        }

        /// <summary>
        /// No existing row is checked, so adding the same category twice stores two rows, after
        /// which UpdateAuth and GetAccessPopedom find more than one match.
        /// </summary>
        public void AddAuth(int userid, int category, int access)
        {
            using (RepositoryContext resource = new RepositoryContext())
            {
                IndividualPopedom pd = new IndividualPopedom
                {
                    UserId = userid,
                    Category = category,
                    Access = access
                };

                resource.GetTable<IndividualPopedom>().InsertOnSubmit(pd);

                resource.SubmitChanges();
            }
        }

        public bool UpdateAuth(int userid, int Category, int Access)
        {
            bool result = false;
            using (RepositoryContext resource = new RepositoryContext())
            {
                // SingleOrDefault throws if the user has two rows for one category; with none, pd
                // is null and the method returns false.
                IndividualPopedom pd = (from f in resource.GetTable<IndividualPopedom>().Where(f => (f.UserId == userid && f.Category == Category))
                          select f).SingleOrDefault();
                if (pd != null)
                {
                    // The row is tracked by this context, so changing Access here is what
                    // SubmitChanges writes back as an update.
                    pd.Access = Access;
                    resource.SubmitChanges();
                    result = true;
                }
            }

            return result;
        }

        public int GetAccessPopedom(AuthCategory pdCategory, int userID)
        {
            using(RepositoryContext resource = new RepositoryContext())
            {
                // With no matching row SingleOrDefault yields null and reading Access throws;
                // that, a duplicate match, or any database error is caught and reported as access
                // level 0.
                try 
                {
                    return resource.GetTable<IndividualPopedom>().SingleOrDefault(p => p.Category == (int)pdCategory && p.UserId == userID).Access;
                }
                catch
                {
                    return 0;
                }
            }
        }
    }
}
