/*
 * Declares the blog data operations: adding, changing and deleting Blog rows, and paged lists by
 * user, friend, org, month and server with matching counts. It also covers visitor lookups that
 * return Visited rows, and helpers that return blog ids or a title.
 */
using System;
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IBlogRepository
    {
        Blog AddBlog(int userID, string title, string content, DateTime updateTime, int access,DateTime publishDate,string sourceLink);
        List<Blog> GetBlogByOrgId(int orgId, int startIndex, int count);
        int GetBlogCount(int orgId);
        /// <summary>
        /// month is passed as a string, not a DateTime; the count member below takes the same month
        /// and user id.
        /// </summary>
        List<Blog> NowMonthBlogs(string month,int userId,int startIndex, int count);
        int NowMonthBlogsCount(string month,int userId);
        void UpdateBlog(int blogID, string title, string content, DateTime createTime, int access);
        void DeleteBlog(int blogID);
        List<Blog> GetBlogs(int userID, int startIndex, int count);
        /// <summary>
        /// GetBlogByFriendId and GetFriendBlogCount take the viewer's id and the blog owner's id as
        /// two separate arguments, as allBlogId does too.
        /// </summary>
        List<Blog> GetBlogByFriendId(int MyUserID,int userID, int startIndex, int count);
        int GetFriendBlogCount(int MyUserID, int userId);
        int GetBlogsCountByUserId(int userID);
        Blog GetBlog(int blogID);
        /// <summary>
        /// These return Visited rows rather than Blog rows, with type as an int filter.
        /// </summary>
        List<Visited> GetTopVisitor(int userID,int top,int type);
        List<Visited> GetVisitor(int userID, int type, int startIndex, int count);
        int GetVisitorCount(int userID, int type);
        void UpdateReadCount(int id);
        int FristBlogId(int userId);
        int lastBlogId(int userId);
        List<int> allBlogId(int MyUserId, int userId);
        string GetTitle(int userId, int CId,int feedtype);
        List<Blog> GetTopBlog(int serverId);
        Blog GetRssLastBlogByUserId(int userId);
        List<Blog> GetRssBlogByUserId(int userId);
        List<Blog> AddBlogs(List<Blog> blogs);
        /// <summary>
        /// GetHotBlogCount takes the same server id and date range as this list, without the paging
        /// arguments.
        /// </summary>
        List<Blog> GetHotBlog(int serverId,DateTime startDate,DateTime endDate,int startIndex,int count);
        int GetHotBlogCount(int serverId, DateTime startDate, DateTime endDate);
    }
}
