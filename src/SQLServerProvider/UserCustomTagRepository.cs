/*
 * Keeps the links between users and tags in UserCustomTag rows, found either by user and tag pair
 * or by the row's own ID. Every method opens its own RepositoryContext and saves with
 * SubmitChanges before it is disposed. The pair-based methods check whether the pair exists, while
 * the ID-based ones assume the row is there.
 */
using System.Collections.Generic;
using System.Linq;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.DataProvider;
using System.Data.Linq;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class UserCustomTagRepository : IUserCustomTagRepository
    {
        public List<UserCustomTag> GetUserCustomTag(int userId)
        {
            // Eager-loading User and Tag fills those navigation properties in the same query, so
            // callers can read them after the context is disposed.
            var loadOptions = new DataLoadOptions();
            loadOptions.LoadWith<UserCustomTag>(p => p.User);
            loadOptions.LoadWith<UserCustomTag>(p => p.Tag);


            using (RepositoryContext resource = new RepositoryContext())
            {
                // LoadOptions must be assigned before the context runs any query.
                resource.LoadOptions = loadOptions;
                var search =
                    from p in resource.GetTable<UserCustomTag>().Where(p => p.UserID == userId)
                    select p;

                return search.ToList();
            }
        }

        public void AddShip(int userId, int tagId)
        {
            using (RepositoryContext resource = new RepositoryContext())
            {
                // An existing pair returns without inserting, so repeated calls leave one row.
                if (resource.GetTable<UserCustomTag>().Count(p => p.UserID == userId && p.TagID == tagId) > 0)
                    return;
                UserCustomTag userCustomTag = new UserCustomTag()
                {
                    TagID = tagId,
                    UserID = userId
                };
                resource.GetTable<UserCustomTag>().InsertOnSubmit(userCustomTag);
                resource.SubmitChanges();
            }
        }

        public bool DelShip(int userId, int shipId)
        {
            using (RepositoryContext resource = new RepositoryContext())
            {
                var search =
                    from p in resource.GetTable<UserCustomTag>()
                    where p.TagID == shipId && p.UserID == userId
                    select p;
                // shipId is compared with TagID; SingleOrDefault throws if the pair has more than
                // one row.
                if (search.SingleOrDefault() == null)
                    return false;

                // The row is fetched a second time so this context tracks the instance it deletes.
                resource.GetTable<UserCustomTag>().DeleteOnSubmit(resource.GetTable<UserCustomTag>().SingleOrDefault(p => p.TagID == shipId && p.UserID == userId));
                resource.SubmitChanges();
            }

            return true;
        }

        public void UpdateShip(int userTagRelationId, int newTagId)
        {
            using (RepositoryContext resource = new RepositoryContext())
            {
                // An ID with no row leaves userCustomTag null, so the next line throws; the new
                // tag is not checked against the user's existing pairs.
                UserCustomTag userCustomTag = (from f in resource.GetTable<UserCustomTag>() where f.ID == userTagRelationId select f).SingleOrDefault();
                userCustomTag.TagID = newTagId;
                resource.SubmitChanges();
            }
        }

        public void DelShip(int userTagRelationId)
        {
            using (RepositoryContext resource = new RepositoryContext())
            {
                resource.GetTable<UserCustomTag>().
                    DeleteOnSubmit(resource.GetTable<UserCustomTag>().SingleOrDefault(p => p.ID == userTagRelationId));
                resource.SubmitChanges();
            }
        }
    }
}
