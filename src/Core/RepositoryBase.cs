using System;
using System.Linq;
using System.Linq.Expressions;

namespace RenneDor.Dornevik.Core.Repository
{
    /// <summary>
    /// Helpers shared by the repositories; each call opens and disposes its own context.
    /// </summary>
    public abstract class RepositoryBase
    {
        protected void InsertEntity<T>(T entity) where T : class
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                context.GetTable<T>().InsertOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns the single entity that matches, or null when none does.
        /// </summary>
        protected T GetEntity<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                return context.GetTable<T>().SingleOrDefault(predicate);
            }
        }
    }
}
