/*
 * Stores, pages, counts, marks read and deletes Message rows. Each method opens its own
 * RepositoryContext and disposes it before returning, so no tracked entities carry across calls.
 * Listing and counting filter by recipient (ToId) and an optional Type, and passing null for type
 * drops the Type filter. Read state lives in IsNew: ChangeMessageState clears it, and
 * GetNewMessageCount counts only rows where it is still set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.DataProvider;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class MessageRepository : IMessageRepository
    {
        public void AddMessage(Message message)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                context.GetTable<Message>().InsertOnSubmit(message);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns one page of the user's received messages, newest SendDate first. It skips
        /// startIndex rows and returns at most takeCount, so startIndex 20 with takeCount 10 yields
        /// the 21st to 30th newest. ToList runs the query before the context is disposed.
        /// </summary>
        public List<Message> GetMessage(int userId, int? type, int startIndex, int takeCount)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                if (type != null)
                {
                    return
                        context.GetTable<Message>().Where(p => p.ToId == userId && p.Type == (int)type)
                            .OrderByDescending(p => p.SendDate)
                            .Skip(startIndex).Take(takeCount).ToList();
                }
                return context.GetTable<Message>().Where(p => p.ToId == userId).OrderByDescending(p => p.SendDate).Skip(startIndex).Take(takeCount).ToList();
            }
        }

        /// <summary>
        /// Contains over the array becomes a membership test on ID in the query. IDs with no
        /// matching row are ignored. The method returns true whenever SubmitChanges does not throw.
        /// </summary>
        public bool DeleteMessage(int[] messageIds)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                var message = context.GetTable<Message>().Where(p => messageIds.Contains(p.ID)).AsEnumerable();
                context.GetTable<Message>().DeleteAllOnSubmit(message);
                //删除自己的数据库记录
                context.SubmitChanges();
                return true;
            }
        }

        public void ChangeMessageState(int[] messageIds)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                // A null array leaves every row unchanged and submits nothing. Otherwise the IsNew
                // changes on the rows loaded here are written back by the single SubmitChanges.
                if (messageIds != null)
                {
                    var tmp = context.GetTable<Message>().Where(p => messageIds.Contains(p.ID));
                    foreach (Message message in tmp)
                    {
                        message.IsNew = false;
                    }
                    context.SubmitChanges();
                }

            }
        }

        public int GetMessageCount(int userId, int? type)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                if (type != null)
                {
                    return context.GetTable<Message>().Count(p => p.ToId == userId && p.Type == (int?)type);
                }
                else
                {
                    return context.GetTable<Message>().Count(p => p.ToId == userId);
                }
            }
        }

        /// <summary>
        /// Applies the same recipient and optional Type filters as GetMessageCount, plus IsNew ==
        /// true, so only unread messages are counted.
        /// </summary>
        public int GetNewMessageCount(int userId, int? type)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                if (type == null)
                {
                    return context.GetTable<Message>().Count(p => p.IsNew == true && p.ToId == userId);
                }
                else
                {
                    return context.GetTable<Message>().Count(p => p.IsNew == true && p.ToId == userId && p.Type == (int?)type);
                }
            }
        }
    }
}
