/*
 * Reads and changes Approve rows (user-to-user messages filtered by recipient, type, IsNew,
 * IsDeleted and Operate) through LINQ to SQL. Every method opens its own RepositoryContext in a
 * using block and runs its query. Write methods call SubmitChanges before the context is disposed.
 * No state is shared between calls, so callers need no particular order. Reads that return lists
 * call ToList inside the using block, because a deferred query cannot run once its context has
 * been disposed.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class ApproveRepository : RepositoryBase, IApproveRepository
    {
        #region IApproveRepository 成员

        /// <summary>
        /// Sets IsNew to false on every row addressed to userId, whatever its Type, for example
        /// marking all of a user's messages as read. Rows are loaded and changed in memory, then
        /// one SubmitChanges sends an update for each changed row. With no matching rows nothing is
        /// sent.
        /// </summary>
        public void UpdateIsNew(int userId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                IQueryable<Approve> approves = from m in db.GetTable<Approve>()
                           where m.ToUserID == userId 
                           select m;

                // Enumerating runs the query, and the rows it yields are tracked by db, so the
                // changes below are detected on submit.
                foreach (var item in approves)
                {
                    item.IsNew = false;
                }
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns Type 1 messages to toId, newest first. pageSize is the number of rows skipped
        /// and pageCount the number taken. For example, pageSize 20 and pageCount 10 return the
        /// 21st to 30th newest rows.
        /// </summary>
        public List<Approve> GetApprovesByToId(int toId, int pageSize, int pageCount)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // The load options make each row's FromUser, and that user's GameRole, load with
                // the query instead of lazily after the context is disposed.
                DataLoadOptions dlo = new DataLoadOptions();
                dlo.LoadWith<User>(p => p.GameRole);
                dlo.LoadWith<Approve>(a => a.FromUser);
                db.LoadOptions = dlo;

                var approves = (from a in db.GetTable<Approve>()
                                where a.ToUserID == toId && a.Type == 1
                                orderby a.SentDate descending
                                select a).Skip(pageSize).Take(pageCount).ToList();
                return approves;
            }
        }

        /// <summary>
        /// Uses the same filter as GetApprovesByToId, so the two together give a total for paging.
        /// </summary>
        public int GetApproveCountByToId(int toId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                return (from a in db.GetTable<Approve>()
                        where a.ToUserID == toId && a.Type == 1
                        select a).Count();
            }
        }

        /// <summary>
        /// Same as GetApproveCountByToId, but counts only rows still flagged IsNew.
        /// </summary>
        public int GetNewApproveCountByToId(int toId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                return (from a in db.GetTable<Approve>()
                        where a.ToUserID == toId && a.Type == 1 && a.IsNew
                        select a).Count();
            }
        }

        //查询用户留言
        public List<Approve> FriendMessages(int toUserId, int starIndex, int CountSize)
        {
            // Unlike GetApprovesByToId, this orders oldest first. starIndex rows are skipped and
            // at most CountSize are returned.
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from m in db.GetTable<Approve>()
                            where m.ToUserID == toUserId && m.Type == 1
                            orderby m.SentDate
                            select m;
                var list = query.Skip(starIndex).Take(CountSize);
                return list.ToList();

            }
        }

        //查询好友留言
        public List<Approve> GetJoinMessage(int toUserId, int currentCount, int CountSize)
        {
            // Only Type 4 rows still flagged IsNew are returned, oldest first. currentCount is how
            // many are skipped.
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from m in db.GetTable<Approve>()
                            where m.ToUserID == toUserId && m.Type == 4 && m.IsNew == true
                            orderby m.SentDate
                            select m;
                var list = query.Skip(currentCount).Take(CountSize);
                return list.ToList();
            }
        }

        /// <summary>
        /// 获取留言数量
        /// </summary>
        public int MessagesCount(int toUserId)
        {
            // Counts rows of every Type, unlike GetApproveCountByToId, which counts Type 1 only.
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from m in db.GetTable<Approve>()
                            where m.ToUserID == toUserId
                            select m;
                return query.Count();
            }
        }
        /// <summary>
        /// Counts rows of any Type that still have IsNew set.
        /// </summary>
        public int NewMessageCount(int toUserId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from m in db.GetTable<Approve>()
                            where m.ToUserID == toUserId && m.IsNew == true
                            select m;
                return query.Count();
            }
        }
        /// <summary>
        /// 根据Id获取留言信息
        /// </summary>
        public Approve GetToMessage(int id)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from m in db.GetTable<Approve>()
                            where m.ID == id
                            select m;
                // Returns null when no row has this id.
                return query.FirstOrDefault();
            }
        }

        //按消息类型查询
        public List<Approve> GetMessagesByType(int userID, int messageType)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Only new, undeleted rows of the given type are kept, newest first. No paging is
                // applied, so every match is returned.
                var query = from m in db.GetTable<Approve>()
                            where m.ToUserID == userID && m.Type == messageType && m.IsNew && m.IsDeleted == false
                            orderby m.SentDate descending
                            select m;

                // Setting LoadOptions after the query is built still takes effect, because the
                // query first runs at ToList below. Sender, recipient and each user's Profile and
                // Contact are loaded with it.
                DataLoadOptions dlo = new DataLoadOptions();
                dlo.LoadWith<Approve>(m => m.FromUser);
                dlo.LoadWith<Approve>(m => m.ToUser);
                dlo.LoadWith<User>(u => u.Profile);
                dlo.LoadWith<User>(u => u.Contact);
                db.LoadOptions = dlo;
                return query.ToList();
            }
        }

        public void ChangeStatus(int msgID, bool isNew)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from m in db.GetTable<Approve>()
                            where m.ID == msgID
                            select m;

                // SingleOrDefault throws if more than one row shares the ID, and returns null if
                // none does; then nothing changes.
                var message = query.SingleOrDefault();
                if (message != null)
                {
                    // Only IsNew changes. A row whose flag already equals isNew produces no update
                    // on submit.
                    message.IsNew = isNew;
                    db.SubmitChanges();
                }

            }
        }

        /// <summary>
        /// 删除消息
        /// </summary>
        public void Delete(int msgID)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from m in db.GetTable<Approve>()
                            where m.ID == msgID
                            select m;

                var message = query.SingleOrDefault();

                // A single DELETE is issued on submit, keyed by the row just loaded; an unknown id
                // deletes nothing.
                if (message != null)
                {
                    db.GetTable<Approve>().DeleteOnSubmit(message);
                    db.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// The passed entity is attached to this short-lived context and inserted on submit. After
        /// the using block it is no longer tracked.
        /// </summary>
        public void Insert(Approve message)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                db.GetTable<Approve>().InsertOnSubmit(message);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns true when at least one message of this type from fromUserId to toUserId still
        /// has Operate 0. Rows whose Operate was set to a nonzero value by UpdateOperate are not
        /// counted.
        /// </summary>
        public bool Exist(int fromUserId, int toUserId, int type)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                IQueryable<Approve> query = from mess in db.GetTable<Approve>()
                                            where mess.FromUserID == fromUserId && mess.ToUserID == toUserId && mess.Type == type && mess.Operate == 0
                                            select mess;

                int count = query.Count();
                if (count > 0)
                {
                    return true;
                }
            }
            // Also reached when the count is zero, after the context has been disposed.
            return false;
        }

        /// <summary>
        /// Sets Operate on a single message. An unknown msgId changes nothing, and an id shared by
        /// more than one row makes SingleOrDefault throw.
        /// </summary>
        public void UpdateOperate(int msgId, int operate)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from a in db.GetTable<Approve>()
                            where a.ID == msgId
                            select a;

                var approve = query.SingleOrDefault();
                if (approve != null)
                {
                    approve.Operate = operate;
                    db.SubmitChanges();
                }
            }
        }
        #endregion




        #region IMessageProvider 成员

        public Approve GetMessagesInfo(int userid)
        {
            using(RepositoryContext db=new RepositoryContext())
            {
                // The query has no ordering, so when a user has several rows, which one comes
                // first is left to the database.
                var query = from m in db.GetTable<Approve>()
                            where m.ToUserID == userid
                            select m;
                // This returns the first row found for the user, or null if there are none.
                return query.FirstOrDefault();
            }
        }

        #endregion
    }
}
