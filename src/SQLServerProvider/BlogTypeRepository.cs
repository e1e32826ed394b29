/*
 * Writes and removes BlogTypeMap rows that link a blog ID to a CID and CType. Each call opens its
 * own RepositoryContext and commits with a single SubmitChanges before the context is disposed.
 */
using System.Linq;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.DataProvider;
using System;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class BlogTypeRepository : RepositoryBase, IBlogTypeRepository
    {
        public void Add(int blogId, int CId, int cType, DateTime updateTime)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                var blogType = new BlogTypeMap()
                               {
                                   BlogID = blogId,
                                   CID = CId,
                                   CType = cType,
                                   UpdateTime = updateTime
                               };
                context.GetTable<BlogTypeMap>().InsertOnSubmit(blogType);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Removes every BlogTypeMap row for the blog, whatever its CID or CType.
        /// </summary>
        public void Delete(int blogId)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                var query = context.GetTable<BlogTypeMap>().Where(bt => bt.BlogID == blogId);
                // ToList loads all matches before any DeleteOnSubmit, so the loop never enumerates
                // the live query while deletions are queued. If there are no matches, nothing is
                // queued and SubmitChanges has nothing to delete.
                foreach (var bType in query.ToList())
                {
                    context.GetTable<BlogTypeMap>().DeleteOnSubmit(bType);
                }
                context.SubmitChanges();
            }
        }

      
    }
}
