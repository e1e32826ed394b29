/*
 * Declares paged reads, a count, a lookup by id and deletion of UserStatus rows.
 */
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IMoodRepository
    {
        List<UserStatus> GetAllByUserId(int userId, int startIndex, int count);
        int GetAllByUserIdCount(int userId);
        void DeleteUserStatus(int moodId);
        UserStatus GetStatusById(int id);
    }
}
