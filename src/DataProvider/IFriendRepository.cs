/*
 * Declares the Friendship operations: existence and friend checks, and lists filtered by keyword
 * or friend name, either paged or unpaged, with counts to match. It also covers inserting,
 * deleting and regrouping a friendship.
 */
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IFriendRepository
    {
        bool Exist(int userID, int friendID);
        /// <summary>
        /// GetFriends has three overloads: by keyword, by start index and count, and by user id
        /// alone.
        /// </summary>
        List<Friendship> GetFriends(int userID, string kw);
        List<Friendship> GetFriends(int userId, int startIndex, int count);
        List<Friendship> GetFriends(int userId);
        int GetFriendsCount(int userId);
        int GetFriendsCountByFriendName(int userId, string friendName);
        List<Friendship> GetConfirmedFriends(int userID);
        void Delete(int userID, int friendID);
        void UpdateGroupSetting(int userID, int friendID, int newGroupID);
        void Through(int userID, int friendID, string note);
        Friendship Insert(Friendship friend);
        void AddFriendship(Friendship friend);
        bool IsFriend(int myID, int FriendID);
        List<Friendship> GetFriendsByFriendNameAndUserId(int userId, string friendName, int startIndex, int count);
    }
}
