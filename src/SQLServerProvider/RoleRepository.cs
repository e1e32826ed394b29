/*
 * Stores one game role per user in the GameRole table, and each method opens and disposes its own
 * RepositoryContext. Lookups by userId use SingleOrDefault, so they throw if a user has more than
 * one row. Creating or updating a role first passes the role name to HzPyRepository.AddKey with
 * KeyType.Pinyin, and then writes the row. IsExist builds on GetRoleGame, and validateRoleName
 * checks whether a role name is already taken within one game.
 */
using System;
using System.Linq;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;
using System.Linq.Expressions;
using RenneDor.Dornevik.DataEntities;
using System.Data.Linq;
using RenneDor.Dornevik.BusinessObjects.Enumeration;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class RoleRepository:RepositoryBase,IRoleRepository
    {
        #region IRoleRepository 成员

        /// <summary>
        /// AddKey runs before the insert, so it still takes effect when SubmitChanges fails; any
        /// exception from the submit is caught and reported only as false.
        /// </summary>
        public bool CreateRole(GameRole rolegameinfo)
        {
            HzPyRepository hz = new HzPyRepository();
            hz.AddKey(rolegameinfo.RoleName, KeyType.Pinyin);
            using (RepositoryContext context = new RepositoryContext())
            {
                context.GetTable<GameRole>().InsertOnSubmit(rolegameinfo);
                try
                {
                    context.SubmitChanges();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public GameRole GetRoleGame(int userid)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                return context.GetTable<GameRole>().Where(gr => gr.userId == userid).SingleOrDefault();
            }
        }

        public bool UpdateGameRole(GameRole rolegameinfo)
        {
            HzPyRepository hz = new HzPyRepository();
            hz.AddKey(rolegameinfo.RoleName, KeyType.Pinyin);
            bool val = false;
            using (RepositoryContext context = new RepositoryContext())
            {
                var query = context.GetTable<GameRole>().Where(g => g.userId == rolegameinfo.userId).SingleOrDefault();
                // Copies every editable field except userId onto the tracked entity, so
                // SubmitChanges updates that user's existing row in place.
                query.GameId = rolegameinfo.GameId;
                query.RoleName = rolegameinfo.RoleName;
                query.ServerId = rolegameinfo.ServerId;
                query.OrgId = rolegameinfo.OrgId;
                query.Remark = rolegameinfo.Remark;
                context.SubmitChanges();
                val = true;
            }
            return val;
        }

        public int GetServerIdByUserId(int userId)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                // FirstOrDefault returns 0 when the user has no role, so this result can't be told
                // apart from a real server ID of 0.
                return context.GetTable<GameRole>().Where(s => s.userId == userId).Select(s => s.ServerId).FirstOrDefault();
            }
        }

        public void UpdateOrdId(int userid, int orgid)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                var query = context.GetTable<GameRole>().Where(g => g.userId == userid).SingleOrDefault();
                query.OrgId = orgid;
                context.SubmitChanges();
            }
        }

        public bool validateRoleName(string rolename, int gameid)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                // True when at least one role in the given game already has this exact name; roles
                // in other games are not counted.
                return context.GetTable<GameRole>().Count(p => p.RoleName == rolename && p.GameId == gameid) > 0 ? true : false;
            }
        }

        public bool IsExist(int userId)
        {
            GameRole info = GetRoleGame(userId);
            if (info != null)
            {
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
