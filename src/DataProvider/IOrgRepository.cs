/*
 * Declares the org operations of the data layer. These cover creating and deleting orgs,
 * membership through UserOrgMap rows, org-to-org friendship, per-org permission rows, game and
 * server mappings, contact details, and many paged lists with matching counts. Paging arguments
 * vary in name (start, startIndex or currentCount), each paired with a count or page size.
 */
using System;
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.DataProvider.Enumeration;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IOrgRepository
    {
        Org InsertOrg(string name, int gameId, int serverId, string desc, string url, DateTime createTime, int userId);
        void DeleteOrg(int orgID);
        List<UserOrgMap> GetUserOrgMap(int userId, int orgId,int start, int PER_PAGE);
        /// <summary>
        /// Returns User objects, not UserOrgMap rows, for the same arguments that GetUserOrgMap
        /// takes.
        /// </summary>
        List<User> GetUser(int userId, int orgId, int start, int PER_PAGE);
        string GetRoleName(int userId, int orgId);
        string GetRemark(int userId, int orgId);
        void DeleteMember(int orgID, int userID);
        /// <summary>
        /// InsertUserOrgMap returns an Org while AddMember returns nothing, though both take the
        /// same four values.
        /// </summary>
        Org InsertUserOrgMap(int userId, int orgID,int roleId, int state);
        void AddMember(int userId, int orgId, int roleId, int state);
        void SetStatus(int orgID, string status);
        void SetAnnouncements(int orgId, string announcements);
        void SetLogo(int ID, string orgLogo);
        void SetRole(int userId, int orgId, int roleID);
        void SetState(int userId, int orgId, int state);
        void AddGame(int OrgID, int gameId);
        Org GetOrgByOrgId(int ID);
        bool IsUserInOrg(int userId, int orgID);
        bool IsOrgInGame(int OrgID, int gameId);
        /// <summary>
        /// The only member that takes Load; with All, each returned UserOrgMap comes with its
        /// related entities, such as its Org.
        /// </summary>
        List<UserOrgMap> GetJoinedOrgs(int userId, Load loadWay, int startIndex, int count);
        List<Org> GetOrgsByOwner(int userId, int startIndex, int count);
        List<UserOrgMap> GetOrgs(int userId);
        List<UserOrgMap> GetAdministratorsByOrgID(int orgId);
        List<Server> GetServersByOrgID(int orgID);
        List<Org> GetOrgsByName(string name, int startIndex, int count);
        Org GetOrgByName(string orgName);
        int GetOrgsCountByUserId(int userId);
        int GetOrgsCountByOwner(int userId);
        int GetOrgsCountByName(string name);
        /// <summary>
        /// These write the OrgGameMap and OrgServerMap rows, whose names sit beside their ids, so
        /// callers supply both the ids and the names.
        /// </summary>
        void InsertOrgGameMap(int ID, int gameID, string gameName, DateTime dateTime);
        void InsertOrgServerMap(int ID, string orgName, int serverId, string serverName);
        List<int> GetUserIDByOrgID(int orgID);
        Org GetOrgInfo(int OrgId);
        User GetUsersInfo(int UserId);
        /// <summary>
        /// Writes an OrgPopedom row from org, user, category and access values.
        /// </summary>
        void AddDefaultOrgPD(int orgid, int userid, int category, int access);
        /// <summary>
        /// Exist, Insert, AddOrgFriendship and ThroughOrgFriendship all work on OrgFriendship rows,
        /// addressed by an org id and a friend org id.
        /// </summary>
        bool Exist(int orgId, int orgFriendId);
        OrgFriendship Insert(OrgFriendship orgFriendship);
        OrgFriendship AddOrgFriendship(int orgId, int orgFriendId);
        void ThroughOrgFriendship(int orgId, int orgFriendId);
        /// <summary>
        /// GetOrgPdInfo returns OrgPopedom rows, and UpdateOrgPdInfo below takes no user id.
        /// </summary>
        List<OrgPopedom> GetOrgPdInfo(int OrgId);
        void UpdateOrgPdInfo(int orgid, int Category, int access);
        void UpdateOrg_Rul_Description(int orgId, string Description, string Url);
        void UpdateOrgGameMap(int OrgId, int GameId);
        void UpdateOrgServerMap(int OrgId, int serverId);
        int GetMembersCount(int orgId);
        List<User> GetAllMembers(int orgId, int start, int count);
        int GetUnapproveOrgsCount(int orgId);
        int GetApproveOrgsCount(int orgId);
        List<Org> GetUnapproveOrgs(int orgId, int start, int count);
        List<Org> GetFriendOrgs(int orgId, int start, int count);
        string GetCreator(int orgId);
        DateTime GetCreateTime(int orgId, int orgFriendId);
        string GetGame(int orgId);
        string GetServer(int orgId);
        /// <summary>
        /// Returns an int, like the RoleId column of UserOrgMap.
        /// </summary>
        int Role(int userId, int orgId);
        int GetOrgId(int userId);
        Org GetOrgByUserID(int userID);
        int GetAllOrgsCount();
        OrgContact GetOrgContact(int orgId);
        /// <summary>
        /// SetContact returns an OrgContact and SetDesc returns an Org.
        /// </summary>
        OrgContact SetContact(int orgId, string QQ, string YY, string Email);
        Org SetDesc(int orgId, string Desc);
        List<User> GetUnapproveMembers(int orgId, int userId, int start, int count);
        int GetUnapproveMembersCount(int orgId);
        DateTime GetJoinedOrgTime(int orgId, int userId);
        List<Org> GetOrgsByServerId(int serverId, int count);
        /// <summary>
        /// These two return only org ids, while the GetOrgList overloads return Org rows by name or
        /// by server id with a current count and size.
        /// </summary>
        List<int> GetOrgIDSByName(string name);
        List<int> GetOrgIDSByServerID(int ServerID);
        List<Org> GetOrgList(string name, int currentCount, int countSize);
        List<Org> GetOrgList(int serverID, int currentCount, int countSize);
    }
}
