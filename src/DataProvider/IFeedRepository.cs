/*
 * Declares the feed storage contract: fanning a feed out to recipients, listing a user's feeds
 * newest-first with optional category and paging, listing self-authored feeds, and deleting by ID.
 */
using System;
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public partial interface IFeedRepository
    {
        void AddFeed(int currentUserID,string currentUserTrueName,int cid, List<int> friendIDs, int type, int category, string content, DateTime createTime);
        List<Feed> FindAllFeeds(int userID);
        List<Feed> FindFeeds(int userID, int category);
        List<Feed> FindAllFeeds(int userID, int startIndex, int count);
        List<Feed> FindFeeds(int userID, int category, int startIndex, int count);
        /// <summary>
        /// Returns only feeds the user both received and sent.
        /// </summary>
        List<Feed> FindHimSelfFeeds(int userId, int startIndex, int count);
        bool DeleteFeedById(int feedID);
    }

}
