/*
 * Reads, counts, adds and deletes Shared records. Each method opens its own RepositoryContext and
 * disposes it before returning, so no state is kept between calls. List methods skip startIndex
 * rows and take up to count, newest SharedDate first. Each list method has a count method with the
 * same filter, so callers can work out page totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class SharedRepository :RepositoryBase, ISharedRepository
    {
        /// <summary>
        /// Returns the user's own shares. For example, startIndex 20 and count 10 gives the 21st to
        /// 30th newest, or fewer if the user has under 30.
        /// </summary>
        public List<Shared> GetUserShareds(int userid, int startIndex, int count)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                return db.GetTable<Shared>().Where(s => s.FromUserId == userid)
                    .OrderByDescending(s => s.SharedDate)
                    .Skip(startIndex)
                    .Take(count).ToList();
            }
        }

        /// <summary>
        /// Uses the same FromUserId filter as GetUserShareds, giving the total that the paged list
        /// draws from.
        /// </summary>
        public int GetUserSharedsCount(int userid)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                return db.GetTable<Shared>().Where(s => s.FromUserId == userid).Count();
            }
        }

        public List<Shared> GetFriendShareds(int userid, int startIndex, int count)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Pairs every Shared with every Friendship row and keeps shares whose sharer is
                // the FriendId in a row whose UserId is this user. Only that direction of the
                // friendship row is checked.
                var list = db.GetTable<Shared>().SelectMany(s => db.GetTable<Friendship>(), (s, f) => new { s = s, f = f })
                    .Where(h => h.f.UserId == userid && h.f.FriendId == h.s.FromUserId)
                    .OrderByDescending(h => h.s.SharedDate)
                    .Select(h => h.s)
                    .Skip(startIndex)
                    .Take(count).ToList();
                return list;
            }
        }

        public int GetFriendSharedsCount(int userid)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Uses the same pairing and filter as GetFriendShareds, counted without paging.
                return db.GetTable<Shared>().SelectMany(s => db.GetTable<Friendship>(), (s, f) => new { s = s, f = f })
                    .Where(h => h.f.UserId == userid && h.f.FriendId == h.s.FromUserId)
                    .Select(h => h.s)
                    .Count();
            }
        }

        public int GetSharedCount(int sourceId, int sharedType)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Both SourceId and Type must match, so the same SourceId under another type is
                // counted separately.
                return db.GetTable<Shared>().Where(s => s.SourceId == sourceId&& s.Type == sharedType).Count();
            }
        }

        public Shared GetSharedInfo(int sharedId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Null when no row has this ID; SingleOrDefault throws if more than one matches.
                return db.GetTable<Shared>().SingleOrDefault(f => f.ID == sharedId);
            }
        }

        public Shared AddShared(int userId, string userName, int firstUserId, string firstUserName, int sourceId, int type, string title, string content, DateTime sharedDate)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                Shared share = new Shared
                {
                    FirstUserId =firstUserId,
                    FirstUserName = firstUserName,
                    FromUserId = userId,
                    FromUserName = userName,
                    SourceId = sourceId,
                    Type = type,
                    Title =title,
                    Content = content,
                    SharedDate = sharedDate
                };
                // The row is only written when SubmitChanges runs.
                db.GetTable<Shared>().InsertOnSubmit(share);
                db.SubmitChanges();
                return share;
            }
        }

        public bool DeleteShared(int sharedId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                Shared share = db.GetTable<Shared>().SingleOrDefault(f => f.ID ==sharedId);
                // When no row matches, nothing is submitted and false is returned.
                if (share != null)
                {
                    db.GetTable<Shared>().DeleteOnSubmit(share);
                    db.SubmitChanges();
                    return true;
                }
                return false;
            }
        }
    }
}
