/*
 * Declares insert, update, delete and single lookup of FriendGroup rows; Insert returns a
 * FriendGroup.
 */
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IFriendGroupRepository
    {
        void Delete(int id);
        void Update(FriendGroup friendGroup);
        FriendGroup Insert(FriendGroup group);
        FriendGroup GetSingle(int groupId);
    }
}
