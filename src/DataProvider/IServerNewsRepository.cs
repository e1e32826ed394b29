/*
 * Declares ServerNews operations: bulk insert and delete by id lists, lookups and updates by cID
 * and tag type, and paged lists with counts filtered by server and date range.
 */
using System;
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IServerNewsRepository
    {
        void DelAll(List<int> IDs);
        void InsertAll(List<ServerNews> serverNews);
        List<int> GetIDsByBlogIDAndTagType(int cID, int tagType);
        List<ServerNews> GetTagIDByBlogID(int cID, int tagType);
        bool Delete(int id);
        void UpdateByBlogID(int cID, int tagType, string title, string content, int access);
        /// <summary>
        /// The lists filter either by tag name or by tag id, and each count member takes the same
        /// filters as its list, without the paging arguments.
        /// </summary>
        List<ServerNews> GetServerNewsListByTagName(string tagName, int serverId, DateTime startDate, DateTime endDate, int startIndex, int count);
        int GetServerNewsCountByTagName(string tagName, int serverId, DateTime startDate, DateTime endDate);
        List<ServerNews> GetServerNewsList(int tagID, int serverId, DateTime startDate, DateTime endDate, int startIndex, int count);
        int GetServerNewsCount(int tagID, int serverId, DateTime startDate, DateTime endDate);
    }
}
