/*
 * Queries and changes Friendship rows, where each row is one direction of a link from UserId to
 * FriendId. Every method opens and disposes its own RepositoryContext. Most list methods set
 * DataLoadOptions so that the friend user comes back with its profile, contact and game role, and
 * in some cases its server and game. This lets callers read those associations after the context
 * is gone. Through writes both directions of a link in one submit, and Delete removes both. The
 * count methods and IsFriend consider only rows whose IsConfirmed is true.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Collections.Generic;

using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.DataEntities;
using System.Data.Linq.SqlClient;

namespace RenneDor.Dornevik.SQLServerProvider
{
    public class FriendRepository : RepositoryBase, IFriendRepository
    {
        public bool Exist(int userID, int friendID)
        {
            using (var db = new RepositoryContext())
            {
                // Checks one direction only, a row from userID to friendID. The reverse row and
                // IsConfirmed are not checked.
                var p = db.GetTable<Friendship>().Where(fd => fd.UserId == userID & fd.FriendId == friendID);
                Friendship f = p.FirstOrDefault();
                return f != null;
            }
        }

        public List<Friendship> GetFriends(int userID, string kw)
        {
            DataLoadOptions dlo = new DataLoadOptions();
            dlo.LoadWith<Friendship>(f => f.FriendUser);
            dlo.LoadWith<User>(u => u.Profile);
            dlo.LoadWith<User>(u => u.Contact);
            dlo.LoadWith<User>(u => u.GameRole);

            using (var db = new RepositoryContext())
            {
                // LINQ to SQL accepts LoadOptions only before the first query runs on the context,
                // so they are assigned here, before any query.
                db.LoadOptions = dlo;

                // A null or empty kw returns every Friendship of the user, whether confirmed or
                // not.
                if (string.IsNullOrEmpty(kw))
                {
                    return db.GetTable<Friendship>().Where(p => p.UserId == userID).ToList();
                }
                else
                {
                    // The keyword is matched against the friend's TrueName.
                    return db.GetTable<Friendship>().Where(p => p.UserId == userID && p.FriendUser.TrueName.Contains(kw)).ToList();
                }
            }
        }


        public List<Friendship> GetFriends(int userId, int startIndex, int count)
        {
            using (var db = new RepositoryContext())
            {
                var dlo = new DataLoadOptions();
                dlo.LoadWith<Friendship>(f => f.FriendUser);
                dlo.LoadWith<User>(u => u.Profile);
                dlo.LoadWith<User>(u => u.Contact);
                dlo.LoadWith<User>(u => u.GameRole);
                dlo.LoadWith<GameRole>(u => u.Server);
                dlo.LoadWith<Friendship>(f => f.User);
                dlo.LoadWith<Server>(s => s.Game);


                db.LoadOptions = dlo;

                // startIndex is a zero-based row offset, so startIndex 20 with count 10 gives rows
                // 21 to 30. No OrderBy is applied, so the database decides the row order across
                // pages.
                var records = db.GetTable<Friendship>().Where(f => f.UserId == userId).Skip(startIndex).Take(count);

                return records.ToList();
            }
        }

        public List<Friendship> GetFriends(int userId)
        {
            using (var db = new RepositoryContext())
            {
                var dlo = new DataLoadOptions();
                dlo.LoadWith<Friendship>(f => f.FriendUser);
                dlo.LoadWith<User>(u => u.Profile);
                dlo.LoadWith<User>(u => u.Contact);
                dlo.LoadWith<User>(u => u.GameRole);
                dlo.LoadWith<GameRole>(u => u.Server);
                dlo.LoadWith<Friendship>(f => f.User);
                dlo.LoadWith<Server>(s => s.Game);
                db.LoadOptions = dlo;

                var records = db.GetTable<Friendship>().Where(f => f.UserId == userId);

                return records.ToList();
            }
        }


        public int GetFriendsCount(int userId)
        {
            using (var db = new RepositoryContext())
            {
                var dlo = new DataLoadOptions();
                dlo.LoadWith<Friendship>(f => f.FriendUser);
                dlo.LoadWith<User>(u => u.Profile);
                dlo.LoadWith<User>(u => u.Contact);
                db.LoadOptions = dlo;
                // Counts only confirmed links starting at userId.
                var records = db.GetTable<Friendship>().Where(f => f.UserId == userId && f.IsConfirmed == true);

                return records.Count();
            }

        }

        public int GetFriendsCountByFriendName(int userId, string friendName)
        {
            using (var db = new RepositoryContext())
            {

                var dlo = new DataLoadOptions();

                dlo.LoadWith<User>(u => u.GameRole);

                db.LoadOptions = dlo;

                // The name test takes the friend's first GameRole and uses SQL LIKE with the text
                // wrapped in %. For example, friendName "ab" matches any role name containing
                // "ab". A % or _ inside friendName also acts as a wildcard.
                var records = db.GetTable<Friendship>().Where(f => f.UserId == userId &&
                     f.IsConfirmed == true && SqlMethods.Like(f.FriendUser.GameRole.First().RoleName, "%" + friendName + "%"));

                return records.Count();
            }

        }

        public List<Friendship> GetConfirmedFriends(int userID)
        {
            using (var db = new RepositoryContext())
            {
                // Returns the rows without any load options, so FriendUser and other associations
                // are not fetched with them.
                var p = db.GetTable<Friendship>().Where(f => f.UserId == userID && f.IsConfirmed);
                return p.ToList();
            }
        }

        public void Delete(int userID, int friendID)
        {
            using (var db = new RepositoryContext())
            {
                // Removes both directions of the link, so one call undoes both rows that Through
                // inserts. When nothing matches, SubmitChanges has nothing to delete.
                var p = db.GetTable<Friendship>().Where(fd => ((fd.UserId == userID & fd.FriendId == friendID) || (fd.UserId == friendID & fd.FriendId == userID)));
                db.GetTable<Friendship>().DeleteAllOnSubmit(p);
                db.SubmitChanges();
            }
        }

        public void UpdateGroupSetting(int userID, int friendID, int newGroupID)
        {
            using (var db = new RepositoryContext())
            {
                // Changes the group only on the row owned by userID. The reverse row keeps its own
                // GroupId.
                Friendship friendship = db.GetTable<Friendship>().Where(fd => fd.UserId == userID && fd.FriendId == friendID).SingleOrDefault();

                friendship.GroupId = newGroupID;
                db.SubmitChanges();
            }
        }

        public void Through(int userID, int friendID, string note)
        {
            using (var db = new RepositoryContext())
            {
                try
                {
                    // Both rows are queued and sent in a single SubmitChanges. Each is already
                    // confirmed, with both dates set from the local DateTime.Now.
                    db.GetTable<Friendship>().InsertOnSubmit(new Friendship()
                    {
                        UserId = userID,
                        FriendId = friendID,
                        CreateDate = DateTime.Now,
                        ConfirmDate = DateTime.Now,
                        IsConfirmed = true
                    });

                    db.GetTable<Friendship>().InsertOnSubmit(new Friendship()
                    {
                        UserId = friendID,
                        FriendId = userID,
                        CreateDate = DateTime.Now,
                        ConfirmDate = DateTime.Now,
                        IsConfirmed = true
                    });
                    db.SubmitChanges();
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException raised while submitting is replaced by a plain
                    // Exception with a fixed message, and the original exception is not attached.
                    throw new Exception("存在重复的好友请求！");
                }
            }
        }


        public Friendship Insert(Friendship friend)
        {
            // Returns the passed instance after RepositoryBase.InsertEntity has been called with
            // it.
            InsertEntity(friend);
            return friend;
        }

        public void AddFriendship(Friendship friend)
        {
            using (RepositoryContext repository = new RepositoryContext())
            {
                // Unlike Insert, this queues the row on a new RepositoryContext of its own and
                // returns nothing.
                repository.GetTable<Friendship>().InsertOnSubmit(friend);
                repository.SubmitChanges();
            }
        }

        public bool IsFriend(int myID, int FriendID)
        {
            using (var db = new RepositoryContext())
            {
                // Returns true when at least one confirmed row leads from myID to FriendID. The
                // reverse direction is not consulted.
                if (db.GetTable<Friendship>().Where(p => p.UserId == myID && p.FriendId == FriendID && p.IsConfirmed == true).Count() == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }

        }

        public List<Friendship> GetFriendsByFriendNameAndUserId(int userId, string friendName, int startIndex, int count)
        {
            using (var db = new RepositoryContext())
            {
                var dlo = new DataLoadOptions();
                dlo.LoadWith<Friendship>(f => f.FriendUser);
                dlo.LoadWith<User>(u => u.Profile);
                dlo.LoadWith<User>(u => u.Contact);
                dlo.LoadWith<User>(u => u.GameRole);
                dlo.LoadWith<GameRole>(u => u.Server);
                dlo.LoadWith<Friendship>(f => f.User);
                dlo.LoadWith<Server>(s => s.Game);

                db.LoadOptions = dlo;
                db.DeferredLoadingEnabled = true;
                // The filter matches the one in GetFriendsCountByFriendName, so that method's
                // count is the total behind these pages. Select(fd => fd) leaves the rows
                // unchanged, and, as elsewhere, no ordering is set before Skip and Take.
                var records = db.GetTable<Friendship>().Where(fd => SqlMethods.Like(fd.FriendUser.GameRole.First().RoleName, "%" + friendName + "%") && fd.UserId == userId && fd.IsConfirmed == true).Select(fd => fd).Skip(startIndex).Take(count);

                return records.ToList();
            }
        }

    }
}
