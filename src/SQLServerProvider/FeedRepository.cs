/*
 * Stores and queries feed rows in SQL Server through LINQ to SQL, opening a fresh
 * RepositoryContext for each public call and disposing it before returning. AddFeed fans one
 * message out into a row per recipient. The read methods split a user's feeds into those received
 * from others and those where the user is both sender and recipient. The list methods share two
 * private query builders that filter and sort newest-first. The public overloads materialize
 * results with ToList inside the using block, because a deferred query would otherwise run against
 * a disposed context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneDor.Dornevik.Core;
using System.Data.Linq;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.SQLServerProvider
{
    /// <summary>
    /// Represents the SQLServer data provider
    /// </summary>
    public class FeedRepository : RepositoryBase, IFeedRepository
    {

        /// <summary>
        /// Add Feed
        /// </summary>
        public void AddFeed(int currentUserID,string currentUserTrueName,int cid, List<int> friendIDs, int type, int category, string content, DateTime createTime)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                Feed feed;
                // Each recipient in friendIDs gets its own row carrying the same sender, type,
                // category, content and time. An empty list writes nothing, and a null list throws
                // when enumerated.
                foreach (int friendID in friendIDs)
                {
                    feed = new Feed()
                    {
                        UserId = friendID,
                        FromUserId = currentUserID,
                        CId=cid,
                        FromUserTrueName = currentUserTrueName,
                        Type = type,
                        Category = category,
                        Content = content,
                        CreateDate = createTime
                    };
                    context.GetTable<Feed>().InsertOnSubmit(feed);
                    // Submitting inside the loop, row by row, is what makes the database-generated
                    // ID available on feed before the CId update below.
                    context.SubmitChanges();

                    //如果是发表的日志,留言,收藏等，有剩的CID为Feed的主键，所以发完后要更新Feed,来修改这个CID.
                    if (type == 7 || type == 6 || type == 8)
                    {
                        // Each recipient's row points CId at its own ID. With two friends, the two
                        // rows end up with two different CId values, whatever cid was passed in.
                        feed.CId = feed.ID;
                        context.SubmitChanges();
                    }
                }
            }
        }


        /// <summary>
        /// Find all the feeds of current user
        /// </summary>
        public List<Feed> FindAllFeeds(int userID)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                IQueryable<Feed> feedQuery = context.GetTable<Feed>().AsQueryable();
                // Unpaged, so the user's whole received history is loaded into memory at once.
                return this.FindAllFeeds(userID, feedQuery).ToList();
            }
        }

        /// <summary>
        /// Find the feeds of current user
        /// </summary>
        public List<Feed> FindFeeds(int userID, int category)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                IQueryable<Feed> feedQuery = context.GetTable<Feed>().AsQueryable();
                return this.FindFeeds(userID, category, feedQuery).ToList();
            }
        }


        /// <summary>
        /// Find all the feeds of current user
        /// </summary>
        public List<Feed> FindAllFeeds(int userID, int startIndex, int count)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                IQueryable<Feed> feedQuery = context.GetTable<Feed>().AsQueryable();
                // Paging is applied after the newest-first ordering, so startIndex 20 with count
                // 10 yields the 21st to 30th most recent received feeds.
                return this.FindAllFeeds(userID, feedQuery).Skip<Feed>(startIndex).Take<Feed>(count).ToList();
            }
        }

        /// <summary>
        /// Find the feeds of current user
        /// </summary>
        public List<Feed> FindFeeds(int userID, int category, int startIndex, int count)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                IQueryable<Feed> feedQuery = context.GetTable<Feed>().AsQueryable();
                return this.FindFeeds(userID, category, feedQuery).Skip<Feed>(startIndex).Take<Feed>(count).ToList();
            }
        }


        /// <summary>
        /// Find all the feeds of current user
        /// </summary>
        private IQueryable<Feed> FindAllFeeds(int userID, IQueryable<Feed> feedQuery)
        {
            // Received feeds only: rows addressed to the user but sent by someone else, so a
            // user's own self-addressed rows never appear here.
            return feedQuery.Where(f => f.UserId == userID && f.FromUserId != userID).OrderByDescending(f => f.CreateDate);
        }

        /// <summary>
        /// Find the feeds of current user
        /// </summary>
        private IQueryable<Feed> FindFeeds(int userID, int category, IQueryable<Feed> feedQuery)
        {
            // Same filter as the unfiltered builder, plus an exact category match.
            return feedQuery.Where(f => f.UserId == userID && f.FromUserId != userID && f.Category == category).OrderByDescending(f => f.CreateDate);
        }


        /// <summary>
        /// Find all the feeds only about user himself
        /// </summary>
        public List<Feed> FindHimSelfFeeds(int userId, int startIndex, int count)
        {
            List<Feed> feeds = new List<Feed>();
            using (RepositoryContext context = new RepositoryContext())
            {
                // The mirror of the received filter: both recipient and sender must be the user,
                // ordered newest-first before paging.
                feeds = context.GetTable<Feed>().Where(f => userId == f.UserId && userId == f.FromUserId)
                .OrderByDescending(f => f.CreateDate).Skip<Feed>(startIndex).Take<Feed>(count).ToList();
                return feeds;
            }
        }

        /// <summary>
        /// Delete the specified feed
        /// </summary>
        /// <param name="feedID"></param>
        /// <returns>true if successful, false otherwise.</returns>
        public bool DeleteFeedById(int feedID)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                // SingleOrDefault returns null when no row matches and throws if more than one row
                // has this ID.
                Feed feed = context.GetTable<Feed>().SingleOrDefault(f => f.ID == feedID);
                if (feed != null)
                {
                    context.GetTable<Feed>().DeleteOnSubmit(feed);
                    context.SubmitChanges();
                    return true;
                }
                // A missing feed yields false rather than an exception, so a second delete of the
                // same ID returns false.
                return false;
            }
        }

    }
}
