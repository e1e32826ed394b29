/*
 * Declares storage for shared items: paged lists of a user's own shares and of friends' shares,
 * each paired with a count for paging, plus a count per source and type, lookup, adding and
 * deleting.
 */
using System;
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface ISharedRepository
    {
        List<Shared> GetUserShareds(int userid, int startIndex, int count);
        int GetUserSharedsCount(int userid);
        List<Shared> GetFriendShareds(int userid, int startIndex, int count);
        int GetFriendSharedsCount(int userid);
        int GetSharedCount(int sourceId, int sharedType);
        Shared GetSharedInfo(int sharedId);
        Shared AddShared(int userId, string userName, int firstUserId, string firstUserName, int sourceId, int type, string title, string content, DateTime sharedDate);
        bool DeleteShared(int sharedId);
    }
}
