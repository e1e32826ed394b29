using System;
using System.Net.Mail;
using RenneDor.Dornevik.Core;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.DataEntities;
using System.Collections.Generic;

namespace RenneDor.Dornevik.BusinessObjects
{
    /// <summary>
    /// Represents a Feed
    /// </summary>
    public partial class Feed
    {
        /// <summary>
        /// Add Feed
        /// </summary>
        public static void AddFeed(int currentUserID,string currentUserTrueName,int cid, List<int> friendIDs, int type, int category, string content,DateTime createTime)
        {
            // The current user's id and true name are stored on every entry, so a later change to
            // the name does not reach entries already written.
            IFeedRepository feedService = Singleton<IFeedRepository>.Instance;
            feedService.AddFeed(currentUserID, currentUserTrueName,cid, friendIDs, type, category, content, createTime);
        }

        /// <summary>
        /// Find all the feeds of current user
        /// </summary>
        public static List<DataEntities.Feed> FindAllFeeds(int userID)
        {
            // Returns entries from others only, newest first; an entry whose sender is the user
            // himself is left out.
            IFeedRepository feedService = Singleton<IFeedRepository>.Instance;
            return feedService.FindAllFeeds(userID);
        }

        /// <summary>
        /// Find the feeds of current user
        /// </summary>
        public static List<DataEntities.Feed> FindFeeds(int userID, int category)
        {
            // Same filter as FindAllFeeds, narrowed to one category; an unknown category gives an
            // empty list.
            IFeedRepository feedService = Singleton<IFeedRepository>.Instance;
            return feedService.FindFeeds(userID, category);
        }

        /// <summary>
        /// Find all the feeds of current user
        /// </summary>
        public static List<DataEntities.Feed> FindAllFeeds(int userID,int startIndex,int count)
        {
            // startIndex counts entries to skip and count caps the page, so 20 and 10 return
            // entries 21 to 30 of the newest-first order.
            IFeedRepository feedService = Singleton<IFeedRepository>.Instance;
            return feedService.FindAllFeeds(userID,startIndex,count);
        }

        /// <summary>
        /// Find all the feeds of current user
        /// </summary>
        public static List<DataEntities.Feed> FindFeeds(int userID, int category, int startIndex, int count)
        {
            IFeedRepository feedService = Singleton<IFeedRepository>.Instance;
            return feedService.FindFeeds(userID, category, startIndex, count);
        }


        /// <summary>
        /// Find all the feeds only about user himself
        /// </summary>
        public static List<DataEntities.Feed> FindHimSelfFeeds(int userId, int startIndex, int count)
        {
            // Unlike the other finders, this returns only entries the user both received and sent.
            IFeedRepository feedService = Singleton<IFeedRepository>.Instance;
            return feedService.FindHimSelfFeeds(userId, startIndex, count);
        }

        /// <summary>
        /// Delete the specified feed
        /// </summary>
        /// <param name="feedID"></param>
        /// <returns>true if successful, false otherwise.</returns>
        public static bool DeleteFeedById(int feedID)
        {
            // Returns false when no entry has this id, so a repeated delete reports false instead
            // of throwing.
            IFeedRepository feedService = Singleton<IFeedRepository>.Instance;
            return feedService.DeleteFeedById(feedID);
        }
    }
}
