/*
 * Reads and writes orgs and their links in SQL Server through LINQ to SQL: the Org table, user
 * membership rows (UserOrgMap), game and server mappings, org friendships, permission rows
 * (OrgPopedom), contact details and GameRole data. Nearly every method opens its own
 * RepositoryContext, runs a query or change, commits with SubmitChanges and disposes the context,
 * so no tracked state survives between calls and returned entities are detached. Composite
 * operations such as InsertOrg, DeleteOrg and GetUser chain several of these units, and each unit
 * commits on its own. Membership queries share fixed values: member lists and counts keep State 2
 * rows, the unapproved-member queries keep State 1 rows, and GetCreator looks for the RoleId 3 row
 * that InsertOrg writes for the creator.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.DataProvider.Enumeration;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.SQLServerProvider
{
    /// <summary>
    /// This is the repository of social info in SQL Server
    /// </summary>
    public class OrgRepository : RepositoryBase, IOrgRepository
    {
        #region Public Methods

        /// <summary>
        /// 创建战队工会
        /// </summary>
        /// <param name="name">工会名称</param>
        /// <param name="gameId">游戏ID</param>
        /// <param name="serverId">服务器ID</param>
        /// <param name="desc">工会介绍</param>
        /// <param name="url">工会网址</param>
        /// <param name="createTime">创建时间</param>
        /// <param name="userId">创建人ID</param>
        /// <returns></returns>
        public Org InsertOrg(string name, int gameId, int serverId, string desc, string url, DateTime createTime, int userId)
        {
            // The name goes to HzPyRepository.AddKey with KeyType.Org before the org row exists
            // and outside the context below, so this call has already run even if the inserts that
            // follow fail.
            HzPyRepository repository = new HzPyRepository();
            repository.AddKey(name, KeyType.Org);
            using (var db = new RepositoryContext())
            {
                var org = new Org()
                {
                    Name = name,
                    Creator = userId,
                    Url = url,
                    Description = desc,
                    CreateDate = createTime
                };

                //导入工会信息
                db.GetTable<Org>().InsertOnSubmit(org);
                // The org is submitted on its own before the map is built because the map's OrgId
                // is read from org.ID; if the ID is generated by the database, LINQ to SQL writes
                // it into the entity only when the insert is submitted.
                db.SubmitChanges();

                // The creator becomes the first member with RoleId 3 and State 2. GetCreator finds
                // this row through RoleId 3, and member lists and counts include it through State
                // 2. AddDate is taken from the clock here, not from createTime.
                var map = new UserOrgMap
                {
                    AddDate = DateTime.Now,
                    OrgId = org.ID,
                    UserId = org.Creator,
                    RoleId = 3,
                    State = 2
                };

                //导入工会和用户的映射关系
                db.GetTable<UserOrgMap>().InsertOnSubmit(map);
                // This is a second, separate commit, so if it fails the org row from the first
                // commit remains without a creator membership row.
                db.SubmitChanges();

                // The returned org carries the ID set at the first submit and is detached once the
                // context is disposed.
                return org;
            }
        }

        /// <summary>
        /// delete org from db
        /// </summary>
        /// <param name="orgID"></param>
        public void DeleteOrg(int orgID)
        {
            //从OrgServerMap表中删除数据
            DeleteOrgServerMap(orgID);
            //从UserOrgMap表中删除数据
            DeleteUserOrgMap(orgID);
            //从OrgGameMap表中删除数据
            DeleteOrgGameMap(orgID);


            // By the time this context opens, the three helper calls have already removed the
            // server, membership and game mapping rows for the org, each in its own committed
            // unit; only the org row itself is deleted here.
            using (var db = new RepositoryContext())
            {
                // When no org has this ID, SingleOrDefault yields null and DeleteOnSubmit throws
                // on it, after the mapping rows are already gone.
                var data = (from item in db.GetTable<Org>()
                            where item.ID == orgID
                            select item).SingleOrDefault();
                db.GetTable<Org>().DeleteOnSubmit(data);
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 从OrgServerMap表中删除数据
        /// </summary>
        /// <param name="orgID"></param>
        private static void DeleteOrgServerMap(int orgID)
        {
            // Like the other two delete helpers, this opens its own context and commits at once,
            // so its deletions stand even if a later step in DeleteOrg fails.
            using (var db = new RepositoryContext())
            {
                // Every OrgServerMap row of the org is deleted; an org may have none.
                var data = (from item in db.GetTable<OrgServerMap>()
                            where item.OrgId == orgID
                            select item).ToList();
                // With an empty list nothing is queued, and the submit below then sends no
                // changes.
                db.GetTable<OrgServerMap>().DeleteAllOnSubmit(data);
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 从OrgGameMap表中删除数据
        /// </summary>
        /// <param name="orgID"></param>
        private static void DeleteOrgGameMap(int orgID)
        {
            using (var db = new RepositoryContext())
            {
                // Every OrgGameMap row of the org is deleted, none or several (AddGame adds one
                // per call).
                var data = (from item in db.GetTable<OrgGameMap>()
                            where item.OrgId == orgID
                            select item).ToList();
                db.GetTable<OrgGameMap>().DeleteAllOnSubmit(data);
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 从UserOrgMap表中删除数据
        /// </summary>
        /// <param name="orgID"></param>
        private static void DeleteUserOrgMap(int orgID)
        {
            using (var db = new RepositoryContext())
            {
                // Every membership row of the org is removed whatever its State or RoleId, the
                // creator's RoleId 3 row included.
                var datas = (from item in db.GetTable<UserOrgMap>()
                             where item.OrgId == orgID
                             select item).ToList();
                foreach (var data in datas)
                {
                    // The rows are queued one at a time and all go to the database in the single
                    // submit below.
                    db.GetTable<UserOrgMap>().DeleteOnSubmit(data);
                }
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// 从UserOrgMap表中获取数据
        /// </summary>
        /// <param name="orgID"></param>
        public List<UserOrgMap> GetUserOrgMap(int userId, int orgId,int start, int PER_PAGE)
        {
            using (var db = new RepositoryContext())
            {
                // Returns one page of the org's State 2 membership rows and leaves out the row for
                // userId. start is the number of rows to skip and PER_PAGE the page size; for
                // example, start 20 and PER_PAGE 10 give the 21st to 30th matching rows.
                List<UserOrgMap> usermaps = (from item in db.GetTable<UserOrgMap>()
                                             where (item.OrgId == orgId) && (item.UserId != userId) && (item.State == 2)
                                             select item).Skip(start).Take(PER_PAGE).ToList();
                return usermaps;
            }
        }

        /// <summary>
        /// 从User表中获取数据
        /// </summary>
        /// <param name="orgID"></param>
        public List<User> GetUser(int userId, int orgId, int start, int PER_PAGE)
        {
            List<User> users = new List<User>();
            // The page of membership rows is fetched first in its own context; this context then
            // only loads users for those rows.
            List<UserOrgMap> usermaps = GetUserOrgMap(userId, orgId,start,PER_PAGE);
            using (var db = new RepositoryContext())
            {
                // Each membership row costs one user query here plus one each in GetRoleName and
                // GetRemark, which open their own contexts. A page of 10 members therefore makes
                // 31 queries: one for the page and three for each member.
                foreach (var m in usermaps)
                {
                   // If no User row exists for the map's UserId, this yields null and the next
                   // line throws; if several users share the ID, SingleOrDefault throws.
                   var user = (from item in db.GetTable<User>()
                                where item.ID == m.UserId
                                select item).SingleOrDefault();
                    // JoinOrgTime, RoleName and Remark are set on the loaded User from the
                    // membership row and GameRole. No SubmitChanges follows, so these values
                    // travel only with the returned objects.
                    user.JoinOrgTime = m.AddDate;
                    user.RoleName = GetRoleName(m.UserId, orgId);
                    user.Remark = GetRemark(m.UserId, orgId);
                    users.Add(user);
                }
                return users;
            }
        }

        public string GetRoleName(int userId, int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Returns null when the pair has no GameRole row. SingleOrDefault throws if more
                // than one row matches.
                string roleName = (from item in db.GetTable<GameRole>()
                                   where (item.userId == userId) && (item.OrgId == orgId)
                                   select item.RoleName).SingleOrDefault();

                return roleName;
            }
        }

        public string GetRemark(int userId, int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Uses the same lookup as GetRoleName but reads Remark, in a separate query and
                // context.
                string remark = (from item in db.GetTable<GameRole>()
                                   where (item.userId == userId) && (item.OrgId == orgId)
                                   select item.Remark).SingleOrDefault();

                return remark;
            }
        }

        public void DeleteMember(int orgID, int userID)
        {
            using (var db = new RepositoryContext())
            {
                // Every row for the pair is removed, so a user listed more than once leaves
                // completely; an empty result commits nothing.
                var userOrgMap = (from item in db.GetTable<UserOrgMap>()
                                  where (item.OrgId == orgID) && (item.UserId == userID)
                                  select item).ToList();
                
                foreach (var item in userOrgMap)
                {
                    db.GetTable<UserOrgMap>().DeleteOnSubmit(item);
                }

                db.SubmitChanges();
            }
        }
        public Org InsertUserOrgMap(int userId, int orgID,int roleId, int state)
        {
            using (var db = new RepositoryContext())
            {
                // The org must exist. With no match SingleOrDefault yields null and the increment
                // below throws before any membership row is queued.
                var org = (from item in db.GetTable<Org>()
                           where item.ID == orgID
                           select item).SingleOrDefault();
                // Rank grows by one on each call whatever the new row's state, and
                // GetOrgsByServerId orders by it. The Rank change and the new membership row go
                // out together in the single submit below.
                org.Rank += 1;//族员 +1
                //维护UserOrgMap
                var member = new UserOrgMap
                {
                    AddDate = DateTime.Now,
                    UserId = userId,
                    OrgId = orgID,
                    RoleId = roleId,
                    State = state
                };

                db.GetTable<UserOrgMap>().InsertOnSubmit(member);
                db.SubmitChanges();
                // The returned org already shows the raised Rank.
                return org;
            }
        }
        /// <summary>
        /// 将用户添加到工会中
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="orgId">工会ID</param>
        /// <param name="roleId">角色ID</param>
        /// <param name="state">状态</param>
        public void AddMember(int userId, int orgId, int roleId, int state)
        {
            using (var db = new RepositoryContext())
            {
                // AddMember updates an existing membership row and does not create one. The pair
                // must have exactly one row, such as one written by InsertUserOrgMap: no match
                // leaves member null and the next line throws, and several matches make
                // SingleOrDefault throw.
                var member = (from item in db.GetTable<UserOrgMap>()
                              where item.UserId == userId && item.OrgId == orgId
                              select item).SingleOrDefault();
                member.RoleId = roleId;
                member.State = state;
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 修该工会信息
        /// </summary>
        /// <param name="orgID"></param>
        /// <param name="status"></param>
        public void SetStatus(int orgID, string status)
        {
            using (var db = new RepositoryContext())
            {
                // First throws InvalidOperationException when no org has this ID. The status text
                // is stored in Description, the same column that SetDesc and
                // UpdateOrg_Rul_Description write.
                var Org = (from u in db.GetTable<Org>()
                           where u.ID == orgID
                           select u).First();
                Org.Description = status;
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// 修改工会简介
        /// </summary>
        /// <param name="orgId"></param>
        /// <param name="announcements"></param>
        public void SetAnnouncements(int orgId, string announcements)
        {
            using (var db = new RepositoryContext())
            {
                // With no matching org, SingleOrDefault yields null and setting Announcements
                // throws, so nothing is submitted.
                var org = (from item in db.GetTable<Org>()
                           where item.ID == orgId
                           select item).SingleOrDefault();
                org.Announcements = announcements;
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// 修改工会图像
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="OrgLogo"></param>
        public void SetLogo(int ID, string orgLogo)
        {
            using (var db = new RepositoryContext())
            {
                // First throws InvalidOperationException when the ID is missing. In the
                // SingleOrDefault-based setters, the failure comes instead from the null
                // dereference on the next line.
                var org = (from u in db.GetTable<Org>()
                           where u.ID == ID
                           select u).First();
                org.Logo = orgLogo;
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// 修改族员的族职位
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="orgId">工会ID</param>
        /// <param name="roleID">角色ID</param>
        public void SetRole(int userId, int orgId, int roleID)
        {
            using (var db = new RepositoryContext())
            {
                // The variable named org holds the user's UserOrgMap row. Only RoleId changes and
                // State keeps its value; the pair must have exactly one row.
                var org = (from item in db.GetTable<UserOrgMap>()
                           where item.UserId == userId && item.OrgId == orgId
                           select item).SingleOrDefault();
                org.RoleId = roleID;
                db.SubmitChanges();

            }
        }
        /// <summary>
        /// 设置工会状态
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="orgId">工会ID</param>
        /// <param name="state">用户在工会中的状态</param>
        public void SetState(int userId, int orgId, int state)
        {
            using (var db = new RepositoryContext())
            {
                // Only State changes. Setting a row from 1 to 2 moves the member from
                // GetUnapproveMembers into GetUserOrgMap, GetAllMembers, GetMembersCount and
                // GetUserIDByOrgID, which all filter on State 2.
                var member = (from item in db.GetTable<UserOrgMap>()
                              where item.UserId == userId && item.OrgId == orgId
                              select item).SingleOrDefault();
                member.State = state;
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 在ORG_GAME_MAP表中记录工会游戏
        /// </summary>
        /// <param name="OrgID">工会</param>
        /// <param name="gameId">游戏ID</param>
        public void AddGame(int OrgID, int gameId)
        {
            using (var db = new RepositoryContext())
            {
                // Existing rows are not checked, so each call adds another row for the pair.
                // IsOrgInGame and UpdateOrgGameMap use SingleOrDefault, which throws once more
                // than one matching row exists. GameName is left unset here, unlike in
                // InsertOrgGameMap.
                var game = new OrgGameMap
                {
                    OrgId = OrgID,
                    GameId = gameId,
                    DateTime = DateTime.Now
                };
                db.GetTable<OrgGameMap>().InsertOnSubmit(game);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// GetOrgByOrgId
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Org GetOrgByOrgId(int ID)
        {
            // The lookup goes to GetEntity from RepositoryBase with a predicate on ID; this method
            // opens no context of its own.
            Org org = GetEntity<Org>(u => u.ID == ID);
            return org;
        }

        /// <summary>
        /// 判定用户和工会是否有联系
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="orgID">工会ID</param>
        /// <returns></returns>
        public bool IsUserInOrg(int userId, int orgID)
        {
            using (var db = new RepositoryContext())
            {
                // A row for the pair in any State gives true, pending State 1 rows included. More
                // than one row for the pair makes SingleOrDefault throw.
                var model = (from item in db.GetTable<UserOrgMap>()
                             where item.UserId == userId && item.OrgId == orgID
                             select item).SingleOrDefault();
                if (model == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// 工会游戏关系是否存在
        /// </summary>
        /// <param name="OrgID">工会ID</param>
        /// <param name="gameId">游戏ID</param>
        /// <returns></returns>
        public bool IsOrgInGame(int OrgID, int gameId)
        {
            using (var db = new RepositoryContext())
            {
                // True when the pair has a mapping row. Because AddGame can write the same pair
                // twice, a duplicated pair makes SingleOrDefault throw here.
                var model = (from item in db.GetTable<OrgGameMap>()
                             where item.GameId == gameId && item.OrgId == OrgID
                             select item).SingleOrDefault();
                if (model == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 根据UserOrgMap表查询出UserID所加入的工会
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="loadWay"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<UserOrgMap> GetJoinedOrgs(int userId, Load loadWay, int startIndex, int count)
        {
            // For Load.None the options stay null, so the Org association is not loaded with the
            // rows. Any other value makes each map's Org come back in the same query, so it can be
            // read after the context is disposed.
            DataLoadOptions option = null;
            if (loadWay != Load.None)
            {
                option = new DataLoadOptions();
                option.LoadWith<UserOrgMap>(u => u.Org);
            }
            using (var db = new RepositoryContext())
            {
                // LoadOptions is set before the first query on this fresh context; LINQ to SQL
                // does not allow changing it after queries have run.
                db.LoadOptions = option;
                var orgQuery = db.GetTable<UserOrgMap>().AsQueryable();
                // FindByUserId keeps only State 2 rows, and Skip and Take then page them; for
                // example, startIndex 0 and count 5 give the first five.
                orgQuery = FindByUserId(userId, orgQuery);
                orgQuery = orgQuery.Skip(startIndex).Take(count);
                return orgQuery.ToList();
            }
        }
        /// <summary>
        /// 根据Org表查询出UserID的用户所拥有的工会
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<Org> GetOrgsByOwner(int userId, int startIndex, int count)
        {
            using (var db = new RepositoryContext())
            {
                // Ownership is decided by Org.Creator and not by RoleId in membership rows, so
                // this list follows the creator recorded on the org itself.
                var orgQuery = db.GetTable<Org>().AsQueryable();
                orgQuery = FindByOwnerId(userId, orgQuery);
                orgQuery = orgQuery.Skip(startIndex).Take(count);
                return orgQuery.ToList();
            }
        }


        /// <summary>
        /// 查询UserOrgMap表得到userId为用户的所有工会信息
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <returns></returns>
        public List<UserOrgMap> GetOrgs(int userId)
        {
            using (var db = new RepositoryContext())
            {
                // Returns every membership row of the user in any State, unlike GetJoinedOrgs and
                // GetOrgsCountByUserId, which keep State 2 only.
                IQueryable<UserOrgMap> userOrgMaps = db.GetTable<UserOrgMap>().Where(o => o.UserId == userId);
                return userOrgMaps.ToList();
            }
        }

        /// <summary>
        /// 查询UserOrgMap表得到orgId为工会的所有管理者
        /// </summary>
        /// <param name="orgId">工会ID</param>
        /// <returns></returns>
        public List<UserOrgMap> GetAdministratorsByOrgID(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Keeps State 2 rows with RoleId above 1, so the creator's RoleId 3 row from
                // InsertOrg is included.
                IQueryable<UserOrgMap> userOrgMaps = db.GetTable<UserOrgMap>().Where(o => o.OrgId == orgId && o.RoleId > 1 && o.State == 2);
                return userOrgMaps.ToList();
            }
        }

        /// <summary>
        /// 获取指定工会的服务器列表
        /// </summary>
        /// <param name="orgID"></param>
        /// <returns></returns>
        public List<Server> GetServersByOrgID(int orgID)
        {
            IQueryable<Server> servers;
            using (var db = new RepositoryContext())
            {
                // The two from clauses with an equality in where act as an inner join. A map row
                // whose ServerId has no Server row is dropped, and a server mapped twice for the
                // org appears twice.
                servers = from sv in db.GetTable<OrgServerMap>()
                          from server in db.GetTable<Server>()
                          where sv.OrgId == orgID && server.ID == sv.ServerId
                          select server;

                return servers.ToList();
            }
        }

        /// <summary>
        /// 搜索包含用户传来的词的工会名和服务器名称
        /// </summary>
        /// <param name="name"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<Org> GetOrgsByName(string name, int startIndex, int count)
        {
            using (var db = new RepositoryContext())
            {
                // With a null or empty name, FindByName adds no filter, so this pages through all
                // orgs.
                var orgQuery = db.GetTable<Org>().AsQueryable();
                orgQuery = FindByName(name, orgQuery);
                // The ordering is added before Skip and Take, so pages follow it.
                orgQuery = DoSorting(orgQuery);
                orgQuery = orgQuery.Skip(startIndex).Take(count);
                return orgQuery.ToList();
            }
        }

        /// <summary>
        /// 根据工会名称获取工会对象
        /// </summary>
        /// <param name="orgName">工会名称</param>
        /// <returns></returns>
        public Org GetOrgByName(string orgName)
        {
            using (var db = new RepositoryContext())
            {
                try
                {
                    // Single throws InvalidOperationException when no org has the name and also
                    // when several do. Both cases become OrgNotFoundException, with the original
                    // exception kept as the inner one.
                    return
                        db.GetTable<Org>().Single(o => o.Name == orgName);
                }
                catch (InvalidOperationException ex)
                {
                    throw new OrgNotFoundException(string.Format("Can't find org with name {0} in database", orgName), ex);
                }
            }
        }

        /// <summary>
        /// 得到指定用户的called orgs数量
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int GetOrgsCountByUserId(int userId)
        {
            using (var db = new RepositoryContext())
            {
                // Uses the same FindByUserId filter as GetJoinedOrgs, so this count is the total
                // that its pages cover.
                var orgQuery = db.GetTable<UserOrgMap>().AsQueryable();
                orgQuery = FindByUserId(userId, orgQuery);
                return orgQuery.Count();
            }
        }
        /// <summary>
        /// 得到指定用户的created orgs 数量
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int GetOrgsCountByOwner(int userId)
        {
            using (var db = new RepositoryContext())
            {
                // Uses the same Creator filter as GetOrgsByOwner, so the two stay consistent.
                var orgQuery = db.GetTable<Org>().AsQueryable();
                orgQuery = FindByOwnerId(userId, orgQuery);
                return orgQuery.Count();
            }
        }
        /// <summary>
        /// 得到搜索指定词语的工会数量
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetOrgsCountByName(string name)
        {
            using (var db = new RepositoryContext())
            {
                // Uses the same FindByName filter as GetOrgsByName but without sorting, which a
                // count does not need; a null or empty name counts every org.
                var orgQuery = db.GetTable<Org>().AsQueryable();
                orgQuery = FindByName(name, orgQuery);
                return orgQuery.Count();
            }
        }
        /// <summary>
        /// 对工会搜索排序
        /// </summary>
        /// <param name="orgQuery"></param>
        /// <returns></returns>
        private IQueryable<Org> DoSorting(IQueryable<Org> orgQuery)
        {
            // The newest CreateDate comes first. Orgs with equal dates get no further ordering.
            return orgQuery.OrderByDescending(g => g.CreateDate);
        }

        /// <summary>
        /// 在已加入工会中查找用户
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="orgQuery"></param>
        /// <returns></returns>
        private IQueryable<UserOrgMap> FindByUserId(int userId, IQueryable<UserOrgMap> orgQuery)
        {
            // Only State 2 rows pass, so rows in other states never appear in joined-org lists or
            // counts.
            return orgQuery.Where(g => g.UserId == userId && g.State == 2);
        }

        /// <summary>
        /// 在工会中查找戎长(userId)
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="orgQuery"></param>
        /// <returns></returns>
        private IQueryable<Org> FindByOwnerId(int userId, IQueryable<Org> orgQuery)
        {
            return orgQuery.Where(g => g.Creator == userId);
        }
        /// <summary>
        /// 搜索包含用户传来的词的工会名和服务器名称
        /// </summary>
        /// <param name="name"></param>
        /// <param name="orgQuery"></param>
        /// <returns></returns>
        private IQueryable<Org> FindByName(string name, IQueryable<Org> orgQuery)
        {
            // Only Name is searched. Contains becomes a SQL LIKE substring match, so for example
            // "dragon" matches an org named "Red Dragon". A null or empty name returns the query
            // unchanged.
            if (!string.IsNullOrEmpty(name))
            {
                orgQuery = orgQuery.Where(g => g.Name.Contains(name));
            }
            return orgQuery;
        }
        /// <summary>
        /// 在OrgGameMap中导入游戏的信息
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="gameID"></param>
        /// <param name="gameName"></param>
        /// <param name="dateTime"></param>
        public void InsertOrgGameMap(int ID, int gameID, string gameName, DateTime dateTime)
        {
            using (var db = new RepositoryContext())
            {
                // Unlike AddGame, this stores GameName and a date supplied by the caller. GameName
                // is the text that GetOrgIDSByName searches.
                var category = new OrgGameMap();
                category.OrgId = ID;
                category.GameId = gameID;
                category.GameName = gameName;
                category.DateTime = dateTime;

                db.GetTable<OrgGameMap>().InsertOnSubmit(category);
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 在OrgServerMap中导入服务器的信息
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="orgName"></param>
        /// <param name="serverId"></param>
        /// <param name="serverName"></param>
        public void InsertOrgServerMap(int ID, string orgName, int serverId, string serverName)
        {
            using (var db = new RepositoryContext())
            {
                // The org and server names are copied into the mapping row. GetOrgIDSByName
                // matches against ServerName, and UpdateOrgServerMap rewrites both copies when the
                // server changes.
                var category = new OrgServerMap();
                category.OrgId = ID;
                category.OrgName = orgName;
                category.ServerId = serverId;
                category.ServerName = serverName;

                db.GetTable<OrgServerMap>().InsertOnSubmit(category);
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 根据工会ID得到该工会的成员ID
        /// </summary>
        /// <param name="orgID"></param>
        /// <returns></returns>
        public List<int> GetUserIDByOrgID(int orgID)
        {
            using (var db = new RepositoryContext())
            {
                // Returns the user IDs of the org's State 2 rows only; pending members are left
                // out.
                List<int> ids = (from item in db.GetTable<UserOrgMap>()
                                 where item.OrgId == orgID && item.State == 2
                                 select item.UserId).ToList();
                return ids;
            }
        }
        /// <summary>
        /// 得到工会的详情
        /// </summary>
        /// <param name="OrgId"></param>
        /// <returns></returns>
        public Org GetOrgInfo(int OrgId)
        {
            // The server and game maps are loaded together with their Server and Game, so the
            // returned org can be read in full after the context is disposed, when lazy loading is
            // no longer possible.
            DataLoadOptions options = new DataLoadOptions();
            options.LoadWith<Org>(p => p.OrgServerMap);
            options.LoadWith<Org>(p => p.OrgGameMaps);
            options.LoadWith<OrgGameMap>(p => p.Game);
            options.LoadWith<OrgServerMap>(p => p.Server);

            using (var db = new RepositoryContext())
            {
                db.LoadOptions = options;
                // Returns null when no org has this ID.
                var org = (from o in db.GetTable<Org>()
                           where o.ID == OrgId
                           select o).SingleOrDefault();
                return org;
            }

        }
        /// <summary>
        /// 获取族长信息
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public User GetUsersInfo(int UserId)
        {
            using (var db = new RepositoryContext())
            {
                // Returns null when no user has this ID.
                var users = (from u in db.GetTable<User>()
                             where u.ID == UserId
                             select u).SingleOrDefault();
                return users;
            }
        }
        public void AddDefaultOrgPD(int orgid, int userid, int category, int access)
        {
            using (var db = new RepositoryContext())
            {
                // Each call inserts one permission row. UpdateOrgPdInfo later expects exactly one
                // row for each org and Category pair.
                var popedom = new OrgPopedom
                {
                    UserId = userid,
                    OrgId = orgid,
                    Category = category,
                    Access = access
                };

                db.GetTable<OrgPopedom>().InsertOnSubmit(popedom);
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 判断工会好友关系是否存在
        /// </summary>
        /// <param name="orgId">工会或战队ID</param>
        /// <param name="orgFriendId">朋友工会或战队ID</param>
        /// <returns>存在返回true，不存在返回false</returns>
        public bool Exist(int orgId, int orgFriendId)
        {
            using (var db = new RepositoryContext())
            {
                // Direction matters: only a row with OrgId equal to orgId and OrgFriendId equal to
                // orgFriendId counts, and the reverse row from ThroughOrgFriendship is a separate
                // row. FirstOrDefault tolerates duplicate rows.
                IQueryable<OrgFriendship> query = (from fd in db.GetTable<OrgFriendship>()
                                                   where fd.OrgId == orgId &&
                                                   fd.OrgFriendId == orgFriendId
                                                   select fd);

                var model = query.FirstOrDefault();

                return model != null;
            }
        }
        /// <summary>
        /// 插入工会好友关系
        /// </summary>
        /// <param name="userFriend"></param>
        /// <returns></returns>
        public OrgFriendship Insert(OrgFriendship orgFriendship)
        {
            // The entity goes to InsertEntity in the base class, and the same object is returned
            // to the caller.
            base.InsertEntity(orgFriendship);
            return orgFriendship;
        }
        /// <summary>
        /// 添加工会朋友由工会发起的请求
        /// </summary>
        /// <param name="orgId">申请工会Id</param>
        /// <param name="orgFriendId">被邀请工会</param>
        /// <returns></returns>
        public OrgFriendship AddOrgFriendship(int orgId, int orgFriendId)
        {
            using (var db = new RepositoryContext())
            {
                // The row is created already confirmed, with both dates set to now. Only this
                // direction is written, so GetFriendOrgs lists orgFriendId for orgId but not the
                // other way round.
                var friend = new OrgFriendship
                {
                    OrgId = orgId,
                    OrgFriendId = orgFriendId,
                    CreateDate = DateTime.Now,
                    IsConfirmed = true,
                    ConfirmDate = DateTime.Now
                };
                db.GetTable<OrgFriendship>().InsertOnSubmit(friend);
                db.SubmitChanges();
                return friend;
            }
        }

        /// <summary>
        /// 通过工会朋友邀请
        /// </summary>
        /// <param name="orgId">通过工会的ID</param>
        /// <param name="orgFriendId">被通过工会ID</param>
        public void ThroughOrgFriendship(int orgId, int orgFriendId)
        {
            using (var db = new RepositoryContext())
            {
                // If a row in this direction exists it is marked confirmed. If none exists, the
                // reverse row below is still inserted.
                OrgFriendship orgFriendship = (from f in db.GetTable<OrgFriendship>()
                                               where f.OrgId == orgId && f.OrgFriendId == orgFriendId
                                               select f).SingleOrDefault();

                if (orgFriendship != null)
                {
                    orgFriendship.IsConfirmed = true;
                    orgFriendship.ConfirmDate = DateTime.Now;
                }

                // The reverse row makes the friendship visible from the other org's side, because
                // the friend queries filter on OrgId. The confirmation above and this insert are
                // committed together by the single submit below.
                var friend = new OrgFriendship
                {
                    OrgId = orgFriendId,            //工会朋友反向添加将两个工会ID对调
                    OrgFriendId = orgId,
                    CreateDate = DateTime.Now,
                    IsConfirmed = true,
                    ConfirmDate = DateTime.Now
                };
                db.GetTable<OrgFriendship>().InsertOnSubmit(friend);
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 得到工会权限列表
        /// </summary>
        /// <param name="OrgId"></param>
        /// <returns></returns>
        public List<OrgPopedom> GetOrgPdInfo(int OrgId)
        {
            using (var db = new RepositoryContext())
            {
                // Returns every permission row of the org across all users and categories.
                var orgp = from orgpd in db.GetTable<OrgPopedom>()
                           where orgpd.OrgId == OrgId
                           select orgpd;
                return orgp.ToList();
            }
        }
        public void UpdateOrgPdInfo(int orgid, int Category, int access)
        {
            using (var db = new RepositoryContext())
            {
                // The lookup uses only org and Category and ignores the user, so the pair must
                // have exactly one row. None leaves op null and the next line throws; several make
                // SingleOrDefault throw.
                var op = (from orgpd in db.GetTable<OrgPopedom>()
                          where orgpd.OrgId == orgid && orgpd.Category == Category
                          select orgpd).SingleOrDefault();
                op.Access = access;
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 修改原工会的描述信息
        /// </summary>
        /// <param name="orgId">工会编号</param>
        /// <param name="Description">工会描述信息</param>
        /// <param name="Url">工会的网址</param>
        public void UpdateOrg_Rul_Description(int orgId, string Description, string Url)
        {
            using (var db = new RepositoryContext())
            {
                // Description and Url are both replaced with the values given, null included. A
                // missing org leaves Org null and the next line throws.
                var Org = (from o in db.GetTable<Org>()
                           where o.ID == orgId
                           select o).SingleOrDefault();
                Org.Description = Description;
                Org.Url = Url;
                db.SubmitChanges();
            }

        }
        /// <summary>
        /// 修改原工会和游戏的映射关系
        /// </summary>
        /// <param name="OrgId"></param>
        /// <param name="GameId"></param>
        public void UpdateOrgGameMap(int OrgId, int GameId)
        {
            using (var db = new RepositoryContext())
            {
                // Exactly one game mapping row must exist for the org: none leaves om null and the
                // next line throws, and several make SingleOrDefault throw.
                var om = (from ogm in db.GetTable<OrgGameMap>()
                          where ogm.OrgId == OrgId
                          select ogm).SingleOrDefault();
                om.GameId = GameId;
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 修改原工会和服务器的映射关系
        /// </summary>
        /// <param name="OrgId"></param>
        /// <param name="serverId"></param>
        public void UpdateOrgServerMap(int OrgId, int serverId)
        {
            using (var db = new RepositoryContext())
            {
                //获取工会的名称，OrgName
                string orgName = (from o in db.GetTable<Org>()
                                  where o.ID == OrgId
                                  select o.Name).SingleOrDefault();
                //获取新选择服务器的名称，ServerName
                string ServerName = (from s in db.GetTable<Server>()
                                     where s.ID == serverId
                                     select s.Name).SingleOrDefault();
                //得到工会和服务器的映射关系OrgServerMap
                var osm = (from s in db.GetTable<OrgServerMap>()
                           where s.OrgId == OrgId
                           select s).SingleOrDefault();
                // The names looked up above are stored along with the new ServerId. A missing org
                // or server only leaves its name null, but a missing mapping row leaves osm null
                // and this line throws.
                osm.ServerId = serverId;
                osm.OrgName = orgName;
                osm.ServerName = ServerName;
                db.SubmitChanges();
            }
        }
        /// <summary>
        /// 工会下的总人数
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <returns>返回总人数</returns>
        public int GetMembersCount(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // The State 2 rows are loaded and then counted in memory. The count equals the
                // total that GetAllMembers pages through.
                var query = db.GetTable<UserOrgMap>().Where(f => f.OrgId == orgId && f.State == 2).ToList();
                return query.Count;
            }
        }
        /// <summary>
        /// 分页查询工会成员
        /// </summary>
        /// <param name="orgId">战队ID</param>
        /// <param name="start">起始值</param>
        /// <param name="count">分页条数</param>
        /// <returns>返回战队成员信息包括成员个人ID，入族时间，身份</returns>
        public List<User> GetAllMembers(int orgId, int start, int count)
        {
            using (var db = new RepositoryContext())
            {
                // Joins the org's State 2 membership rows to User. Unlike GetUser, the caller is
                // not excluded, and JoinOrgTime, RoleName and Remark are not filled.
                var data = (from f in db.GetTable<UserOrgMap>()
                            from u in db.GetTable<User>()
                            where f.OrgId == orgId && f.State == 2 && u.ID == f.UserId
                            select u).Skip(start).Take(count).ToList();
                return data;
            }
        }
        /// <summary>
        /// 未批准的工会好友数量
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <returns>返回数量</returns>
        public int GetUnapproveOrgsCount(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Counts rows in this direction with IsConfirmed false. Of the writers shown, only
                // Insert can store such a row, since it keeps whatever the caller set.
                var data = (from f in db.GetTable<OrgFriendship>()
                            where f.IsConfirmed == false && f.OrgId == orgId
                            select f).ToList();
                return data.Count;
            }
        }
        /// <summary>
        /// 已批准的工会好友数量
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <returns>返回数量</returns>
        public int GetApproveOrgsCount(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Counts confirmed rows sent from orgId, which is the total that GetFriendOrgs
                // pages through.
                var data = (from f in db.GetTable<OrgFriendship>()
                            where f.IsConfirmed == true && f.OrgId == orgId
                            select f).ToList();
                return data.Count;
            }
        }
        /// <summary>
        /// 未批准的分页查询工会好友
        /// </summary>
        /// <param name="orgId">工会ID</param>
        /// <param name="start">起始值</param>
        /// <param name="count">分页条数</param>
        /// <returns>已经查询到的未批准的工会好友列表和详细信息</returns>
        public List<Org> GetUnapproveOrgs(int orgId, int start, int count)
        {
            using (var db = new RepositoryContext())
            {
                // Returns the orgs at the other end of unconfirmed rows whose OrgId is orgId, one
                // page at a time.
                var query = (from f in db.GetTable<Org>()
                             from m in db.GetTable<OrgFriendship>()
                             where m.OrgId == orgId && m.IsConfirmed == false && f.ID == m.OrgFriendId
                             select f).Skip(start).Take(count).ToList();
                return query;
            }
        }
        /// <summary>
        /// 分页查询工会好友
        /// </summary>
        /// <param name="orgId">战队ID</param>
        /// <param name="start">起始值</param>
        /// <param name="count">分页条数</param>
        /// <returns></returns>
        public List<Org> GetFriendOrgs(int orgId, int start, int count)
        {
            using (var db = new RepositoryContext())
            {
                // Returns the orgs at the other end of confirmed rows whose OrgId is orgId. A
                // duplicated friendship row makes its org appear twice.
                var result = (from f in db.GetTable<Org>()
                              from s in db.GetTable<OrgFriendship>()
                              where s.OrgId == orgId && s.IsConfirmed == true && f.ID == s.OrgFriendId
                              select f).Skip(start).Take(count).ToList();
                return result;
            }
        }
        /// <summary>
        /// 查询创建者（族长职位）
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <returns></returns>
        public string GetCreator(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Expects exactly one RoleId 3 row for the org, normally the one written by
                // InsertOrg. With none, user is null and the next line throws; with several,
                // SingleOrDefault throws. The result is the user's TrueName.
                User user = (from f in db.GetTable<UserOrgMap>()
                             from u in db.GetTable<User>()
                             where f.OrgId == orgId && f.RoleId == 3 && u.ID == f.UserId
                             select u).SingleOrDefault();
                return user.TrueName;
            }
        }
        /// <summary>
        /// 得到创建时间
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <param name="orgFriendId">附加工会ID</param>
        /// <returns>工会好友关系的创建时间CreateDate</returns>
        public DateTime GetCreateTime(int orgId, int orgFriendId)
        {
            using (var db = new RepositoryContext())
            {
                // Direction matters as in Exist. With no row for the pair, friend is null and
                // reading CreateDate throws.
                var friend = (from f in db.GetTable<OrgFriendship>()
                              where f.OrgFriendId == orgFriendId && f.OrgId == orgId
                              select f).SingleOrDefault();
                return friend.CreateDate;
            }
        }
        /// <summary>
        /// 查询游戏
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <returns>游戏名称</returns>
        public string GetGame(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Takes the first joined game for the org. When there is none, the
                // null-conditional returns null instead of throwing.
                var game = (from f in db.GetTable<OrgGameMap>()
                            from g in db.GetTable<Game>()
                            where f.OrgId == orgId && g.ID == f.GameId
                            select g).FirstOrDefault();
                return game?.Name;
            }
        }
        /// <summary>
        /// 查询服务器
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <returns>返回服务器名称</returns>
        public string GetServer(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Takes the first joined server, and returns null when the org has no mapped
                // server with an existing Server row.
                var server = (from f in db.GetTable<OrgServerMap>()
                              from s in db.GetTable<Server>()
                              where f.OrgId == orgId && s.ID == f.ServerId
                              select s).FirstOrDefault();
                return server?.Name;
            }
        }
        /// <summary>
        /// 查询角色
        /// </summary>
        /// <param name="userId">个人ID</param>
        /// <param name="orgId">工会ID</param>
        /// <returns>用户角色ID</returns>
        public int Role(int userId, int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Returns 0 when the pair has no membership row; more than one row makes
                // SingleOrDefault throw.
                var umap = (from m in db.GetTable<UserOrgMap>()
                            where m.UserId == userId && m.OrgId == orgId
                            select m).SingleOrDefault();
                if (umap == null)
                {
                    return 0;
                }
                else
                {
                    return umap.RoleId;
                }
            }
        }
        /// <summary>
        /// 根据UserId获得工会信息
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <returns></returns>
        public int GetOrgId(int userId)
        {
            using (var db = new RepositoryContext())
            {
                // Returns the org of the first membership row returned for the user, in any State.
                // With no row, FirstOrDefault gives the int default of 0.
                var orgId = (from m in db.GetTable<UserOrgMap>()
                             where m.UserId == userId
                             select m.OrgId).FirstOrDefault();
                return orgId;
            }
        }
        /// <summary>
        /// 根据个人id得到工会（战队）信息
        /// </summary>
        /// <param name="userId">个人id</param>
        /// <returns></returns>
        public Org GetOrgByUserID(int userID)
        {
            using (var db = new RepositoryContext())
            {
                // The rows are loaded first. Like GetOrgId, this returns the first org found for
                // the user, and null if there are none.
                var query = db.GetTable<UserOrgMap>().Where(g => g.UserId == userID).Select(g => g.Org);
                return query.ToList().FirstOrDefault();
            }
        }
        /// <summary>
        /// 获取工会或战队数量
        /// </summary>
        /// <returns></returns>
        public int GetAllOrgsCount()
        {
            using (var db = new RepositoryContext())
            {
                // Every org row is loaded and then counted in memory.
                var items = (from g in db.GetTable<Org>()
                             select g).ToList();
                return items.Count();
            }
        }
        /// <summary>
        /// 根据工会Id得到工会或战队联系方式
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <returns>返回OrgContact工会联系方式列</returns>
        public OrgContact GetOrgContact(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Returns null when the org has no contact row. Several rows make SingleOrDefault
                // throw.
                var oc = (from o in db.GetTable<OrgContact>()
                          where o.OrgId == orgId
                          select o).SingleOrDefault();
                return oc;
            }
        }
        /// <summary>
        /// 添加或更新工会的联系方式
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <param name="QQ">QQ</param>
        /// <param name="YY">YY</param>
        /// <param name="Email">Email</param>
        public OrgContact SetContact(int orgId, string QQ, string YY, string Email)
        {
            using (var db = new RepositoryContext())
            {
                // At most one contact row per org is kept: an existing row is updated, otherwise a
                // new one is inserted. The variable named Org holds an OrgContact.
                var Org = (from o in db.GetTable<OrgContact>()
                           where o.OrgId == orgId
                           select o).SingleOrDefault();
                if (Org == null)
                {
                    var oc = new OrgContact
                    {
                        OrgId = orgId,
                        QQ = QQ,
                        YY = YY,
                        Email = Email
                    };
                    //插入数据
                    db.GetTable<OrgContact>().InsertOnSubmit(oc);
                    db.SubmitChanges();
                    // The returned contact holds exactly the values just stored.
                    return oc;
                }
                else
                {
                    //更新数据
                    Org.Email = Email;
                    Org.QQ = QQ;
                    Org.YY = YY;
                    db.SubmitChanges();
                    return Org;
                }
            }

        }
        /// <summary>
        /// 修改工会简介
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <param name="Desc"></param>
        public Org SetDesc(int orgId, string Desc)
        {
            using (var db = new RepositoryContext())
            {
                // Writes the same Description column as SetStatus. A missing org leaves Org null
                // and the next line throws.
                var Org = (from o in db.GetTable<Org>()
                           where o.ID == orgId
                           select o).SingleOrDefault();
                Org.Description = Desc;
                db.SubmitChanges();
                return Org;
            }
        }
        /// <summary>
        /// 得到未被认证的成员信息
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <param name="userId">登录者Id</param>
        /// <param name="start">数据库的起始行</param>
        /// <param name="count">每次取的行数</param>
        /// <returns></returns>
        public List<User> GetUnapproveMembers(int orgId, int userId, int start, int count)
        {
            using (var db = new RepositoryContext())
            {
                // Joins the org's State 1 rows to User, leaving out userId. For example, start 0
                // and count 10 give the first ten pending members.
                var data = (from m in db.GetTable<UserOrgMap>()
                            from u in db.GetTable<User>()
                            where m.OrgId == orgId && m.UserId != userId && m.State == 1 && u.ID == m.UserId
                            select u).Skip(start).Take(count).ToList();
                return data;
            }
        }
        /// <summary>
        /// 得到未被认证的成员数量
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <returns>返回数量</returns>
        public int GetUnapproveMembersCount(int orgId)
        {
            using (var db = new RepositoryContext())
            {
                // Unlike GetUnapproveMembers, the caller is not excluded here, so if the caller
                // has a State 1 row the count is one higher than the total those pages cover.
                var member = (from map in db.GetTable<UserOrgMap>()
                              where map.OrgId == orgId && map.State == 1
                              select map).ToList();
                return member.Count;
            }
        }
        /// <summary>
        /// 得到加入家族的时间
        /// </summary>
        /// <param name="orgId">工会Id</param>
        /// <param name="userId">个人Id</param>
        /// <returns>返回加入时间</returns>
        public DateTime GetJoinedOrgTime(int orgId, int userId)
        {
            using (var db = new RepositoryContext())
            {
                // Any row whose State is not 3 counts, pending State 1 rows included. With no such
                // row, org is null and the next line throws.
                var org = (from map in db.GetTable<UserOrgMap>()
                           where map.OrgId == orgId && map.UserId == userId && map.State != 3
                           select map).SingleOrDefault();
                return org.AddDate;
            }
        }
        /// <summary>
        /// 得到工会列表
        /// </summary>
        /// <param name="serverId">服务器ID</param>
        /// <param name="count">达到前多少条</param>
        /// <returns></returns>
        public List<Org> GetOrgsByServerId(int serverId, int count)
        {
            // Game maps and their Game are loaded with each org, so they can be read after the
            // context is disposed.
            DataLoadOptions options = new DataLoadOptions();
            options.LoadWith<Org>(p => p.OrgGameMaps);
            options.LoadWith<OrgGameMap>(p => p.Game);

            using (var db = new RepositoryContext())
            {
                db.LoadOptions = options;

                // Returns the orgs mapped to the server with the highest Rank first, at most count
                // of them. An org mapped to the same server twice can appear twice.
                var orgs = ((from o in db.GetTable<Org>()
                             from s in db.GetTable<OrgServerMap>()
                             where o.ID == s.OrgId && s.ServerId == serverId
                             select o).OrderByDescending(o => o.Rank)).Take(count).ToList();
                return orgs;
            }
        }
        /// <summary>
        /// 根据名称获取工会
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public List<int> GetOrgIDSByName(string name)
        {
            using (var db = new RepositoryContext())
            {
                List<int> ids = new List<int>();

                // Three separate substring searches: org names, then server names and game names
                // stored in the mapping rows. For example, for "dragon", org 5 matching by name
                // and by server name and org 8 matching by game name give [5, 5, 8], which
                // Distinct reduces to [5, 8].
                ids = (from p in db.GetTable<Org>() where p.Name.Contains(name) select p.ID).ToList();
                ids.AddRange((from p in db.GetTable<OrgServerMap>() where p.ServerName.Contains(name) select p.OrgId).ToList());
                ids.AddRange((from p in db.GetTable<OrgGameMap>() where p.GameName.Contains(name) select p.OrgId).ToList());
                return ids.Distinct().ToList();
            }
        }
        /// <summary>
        /// 根据服务器ID获取工会ID
        /// </summary>
        /// <param name="ServerID"></param>
        /// <returns></returns>
        public List<int> GetOrgIDSByServerID(int ServerID)
        {
            using (var db = new RepositoryContext())
            {
                // Distinct removes repeats when one org has several mapping rows for the same
                // server.
                return (from p in db.GetTable<OrgServerMap>() where p.ServerId == ServerID select p.OrgId).Distinct().ToList();
            }
        }
        /// <summary>
        /// 根据名称获取工会列表
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public List<Org> GetOrgList(string name, int currentCount, int countSize)
        {
            DataLoadOptions options = new DataLoadOptions();
            options.LoadWith<Org>(p => p.OrgGameMaps);
            options.LoadWith<Org>(p => p.OrgServerMap);
            using (var db = new RepositoryContext())
            {
                db.LoadOptions = options;
                // The GetOrgIDSByName call does not depend on p, so LINQ to SQL evaluates it
                // locally in its own context and sends the resulting IDs as a list of parameters.
                // Orgs are then limited to those IDs, and currentCount rows are skipped before
                // countSize are taken.
                var values = from p in db.GetTable<Org>()
                             where GetOrgIDSByName(name).Contains(p.ID)
                             select p;

                return values.Skip(currentCount).Take(countSize).ToList();
            }
        }
        /// <summary>
        /// 根据服务器ID获取工会列表
        /// </summary>
        /// <param name="serverID"></param>
        /// <returns></returns>
        public List<Org> GetOrgList(int serverID, int currentCount, int countSize)
        {
            DataLoadOptions options = new DataLoadOptions();
            options.LoadWith<Org>(p => p.OrgGameMaps);
            options.LoadWith<Org>(p => p.OrgServerMap);
            using (var db = new RepositoryContext())
            {
                db.LoadOptions = options;
                // Works like the name overload, but takes its ID list from GetOrgIDSByServerID, so
                // only orgs mapped to serverID are paged.
                var values = from p in db.GetTable<Org>()
                              where GetOrgIDSByServerID(serverID).Contains(p.ID)
                              select p;
               
                return values.Skip(currentCount).Take(countSize).ToList();
            }
        }

        #endregion
    }
}
