/*
 * Declares GameRole operations. Create and update report a bool, most lookups take a user id, and
 * UpdateOrdId writes an org id for a user.
 */
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IRoleRepository
    {
        bool CreateRole(GameRole rolegameinfo);
        GameRole GetRoleGame(int userid);
        bool UpdateGameRole(GameRole rolegameinfo);
        int GetServerIdByUserId(int userId);
        void UpdateOrdId(int userid, int orgid);
        bool validateRoleName(string rolename, int gameid);
        bool IsExist(int userId);
    }
}
