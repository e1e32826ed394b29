/*
 * Reads and writes FriendGroup rows. Delete and Update each open their own RepositoryContext, look
 * the group up by ID and submit only when it is found, so an unknown ID changes nothing and raises
 * nothing. Insert and GetSingle pass the work to the RepositoryBase helpers InsertEntity and
 * GetEntity.
 */
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;

using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class FriendGroupRepository : RepositoryBase, IFriendGroupRepository
    {
        public void Delete(int id)
        {
            using (RepositoryContext repository = new RepositoryContext())
            {
                // SingleOrDefault yields null when no row has this ID and throws if more than one
                // row does.
                FriendGroup friendGroup = repository.GetTable<FriendGroup>().Where(fg => fg.ID == id).SingleOrDefault();
                if (friendGroup != null)
                {
                    repository.GetTable<FriendGroup>().DeleteOnSubmit(friendGroup);
                    repository.SubmitChanges();
                }
            }
        }
        public void Update(FriendGroup friendGroup)
        {
            using (RepositoryContext repository = new RepositoryContext())
            {
                FriendGroup up = repository.GetTable<FriendGroup>().Where(u => u.ID == friendGroup.ID).SingleOrDefault();
                if (up != null)
                {
                    // Only GroupName is copied from the passed object, and no other field of it is
                    // written back.
                    up.GroupName = friendGroup.GroupName;
                    repository.SubmitChanges();
                }
            }
        }
        public FriendGroup Insert(FriendGroup group)
        {
            InsertEntity(group);
            // Returns the same instance the caller passed in.
            return group;
        }

        public FriendGroup GetSingle(int groupId)
        {
            FriendGroup friendGroup = GetEntity<FriendGroup>(g => g.ID == groupId);

            return friendGroup;
        }
    }
}
