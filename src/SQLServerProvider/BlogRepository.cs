/*
 * Stores and reads blog posts and visitor records through LINQ to SQL. Every public method opens
 * its own RepositoryContext, runs one query or change, and disposes it before returning, so no
 * entity stays attached between calls. Read methods build an IQueryable over the Blog,
 * BlogTypeMap, Feed, GameRole or Visited tables, narrow it with Where filters, and page it with
 * Skip and Take before turning it into a list. Which of another user's posts a viewer sees depends
 * on the injected friend repository: private filter helpers choose the allowed Access values, and
 * the list, count and ID methods share them so their results agree. Writes load or build Blog
 * entities and call SubmitChanges to persist them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;

namespace RenneDor.Dornevik.SQLServerProvider
{
    /// <summary>
    /// Implements IBlogRepository and keeps no state but the friend repository, so each call stands
    /// on its own.
    /// </summary>
    public class BlogRepository : IBlogRepository
    {
        /// <summary>
        /// Consulted by GetBlogByFriendId, GetFriendBlogCount and allBlogId to choose between the
        /// friend filter and the public filter.
        /// </summary>
        private readonly FriendRepository friendRepository;
        public BlogRepository(FriendRepository friendRepository)
        {
            this.friendRepository = friendRepository;
        }
        #region IBlogRepository 成员

        /// <summary>
        /// 添加博客
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="updateTime"></param>
        /// <returns></returns>
        public Blog AddBlog(int userID, string title, string content, DateTime updateTime, int access,DateTime publishDate,string sourceLink)
        {
            // The new Blog is queued with InsertOnSubmit and written by SubmitChanges inside this
            // context. The same object is returned, so any database-filled values show on it only
            // as far as the entity mapping reads them back. ReadCount and BlogType are not set
            // here.
            using(RepositoryContext db=new RepositoryContext())
            {
                Blog blog = new Blog()
                {
                    Title = title,
                    Content = content,
                    UpdateDate = updateTime,
                    UserId=userID,
                    Access = access,
                    PublishDate=publishDate,
                    SourceLink = sourceLink
                };
                db.GetTable<Blog>().InsertOnSubmit(blog);
                db.SubmitChanges();
                return blog;
            }

        }
        /// <summary>
        /// 通过公会id获取博客
        /// </summary>
        /// <param name="orgId"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<Blog> GetBlogByOrgId(int orgId, int startIndex, int count)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // The cross join filtered on b.ID == bt.BlogID acts as an inner join. Only map
                // rows whose CID is the org and whose CType is 2 qualify, and the newest
                // UpdateDate comes first.
                var result = from b in db.GetTable<Blog>()
                             from bt in db.GetTable<BlogTypeMap>()
                             where bt.CID == orgId && bt.CType==2 && b.ID==bt.BlogID
                             orderby b.UpdateDate descending
                             select b;
                // startIndex is a row offset, not a page number: startIndex 20 with count 10
                // returns the 21st to 30th posts.
                return result.Skip(startIndex).Take(count).ToList();
                
            }
        }
        /// <summary>
        /// 通过公会id获取博客总数
        /// </summary>
        /// <param name="orgId"></param>
        /// <returns></returns>
        public int GetBlogCount(int orgId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Uses the same join and filter as GetBlogByOrgId, without ordering, so this total
                // matches the pages that method returns.
                var result = from b in db.GetTable<Blog>() 
                            from bt in db.GetTable<BlogTypeMap>() 
                            where bt.CID == orgId && bt.CType==2 && b.ID==bt.BlogID
                            select b;
                // The rows are loaded into memory and counted there, not with a SQL COUNT.
                return result.ToList().Count;
            }
        }
        /// <summary>
        /// 得到本月度的博客
        /// </summary>
        /// <param name="month">月份</param>
        /// <param name="userId">用户员id</param>
        /// <param name="startIndex">起始</param>
        /// <param name="count">取得数量</param>
        /// <returns></returns>
        public List<Blog> NowMonthBlogs(string month,int userId,int startIndex, int count)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // month must be the year, a hyphen and the month number with no leading zero, so
                // May is the year followed by "-5", not "-05"; any other format matches nothing.
                // Only posts by userId count.
                var result = db.GetTable<Blog>().Where(b => month == (b.UpdateDate.Year + "-" +
                                                      b.UpdateDate.Month) && userId == b.UserId).OrderByDescending(b=>b.UpdateDate).Skip(startIndex).Take(count);
                return result.ToList();
            }
        }
        /// <summary>
        /// 计算本月度的博客数
        /// </summary>
        /// <param name="month">月份</param>
        /// <param name="userId">用户员id</param>
        /// <returns></returns>
        public int NowMonthBlogsCount(string month,int userId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Applies the same month and user test as NowMonthBlogs, so the count agrees with
                // its pages, but counts in the database.
                var result = db.GetTable<Blog>().Where(b => month == (b.UpdateDate.Year + "-" +
                                                      b.UpdateDate.Month) && userId == b.UserId).Count();
                return result;
            }
        }

        /// <summary>
        /// 修改博客
        /// </summary>
        /// <param name="blogID"></param>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="createTime"></param>
        public void UpdateBlog(int blogID, string title, string content, DateTime createTime, int access)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // First throws InvalidOperationException when no blog has this ID. The entity is
                // tracked by this context, so the property changes below become an UPDATE on
                // SubmitChanges.
                Blog blog=db.GetTable<Blog>().First(u=>u.ID==blogID);
                blog.Title = title;
                blog.Content = content;
                // The passed time replaces UpdateDate, which drives the newest-first order of the
                // list methods.
                blog.UpdateDate = createTime;
                blog.Access = access;
                db.SubmitChanges();
            }
        }


        /// <summary>
        /// 删除博客
        /// </summary>
        /// <param name="blogID"></param>
        public void DeleteBlog(int blogID)
        {
            using(RepositoryContext db=new RepositoryContext())
            {
                // SingleOrDefault returns null for an absent ID, so deleting a missing blog does
                // nothing. It throws if more than one row shares the ID.
                Blog blog= db.GetTable<Blog>().SingleOrDefault(b => b.ID == blogID);
                if (blog != null)
                {
                    db.GetTable<Blog>().DeleteOnSubmit(blog);
                    db.SubmitChanges();
                }
            }
            
        }

        /// <summary>
        /// 指定用户博客的分页数据
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<Blog> GetBlogs(int userID, int startIndex, int count)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // No access filter is applied, so every post of the user is returned whatever its
                // Access value.
                var query = db.GetTable<Blog>().AsQueryable();
                query = FindByUserId(userID, query);
                query = query.OrderByDescending(g => g.UpdateDate);
                query = query.Skip(startIndex).Take(count);
                return query.ToList();
            }
        }

        /// <summary>
        /// Friend filter: keeps the user's posts whose Access is anything but 1. Posts with Access
        /// 0 or 2 are shown and posts with Access 1 are hidden.
        /// </summary>
        private IQueryable<Blog> FindByFriendId(int userID, IQueryable<Blog> blogQuery)
        {

            blogQuery = blogQuery.Where(g => g.UserId == userID && g.Access != 1);
            return blogQuery;
        }

        /// <summary>
        /// Public filter: keeps only posts with Access 0, the narrowest of the three author
        /// filters.
        /// </summary>
        private IQueryable<Blog> AllUserSee(int userID, IQueryable<Blog> blogQuery)
        {

            blogQuery = blogQuery.Where(g => g.UserId == userID && g.Access == 0);
            return blogQuery;
        }
        /// <summary>
        /// 指定用户博客的分页数据
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="startIndex"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<Blog> GetBlogByFriendId(int MyUserID,int userID, int startIndex, int count)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = db.GetTable<Blog>().AsQueryable();

                // A friend sees every post except those with Access 1, and anyone else sees only
                // Access 0, so an Access 2 post reaches friends but not others. Unlike allBlogId,
                // a viewer equal to the author gets no special case here.
                if (friendRepository.IsFriend(MyUserID, userID))
                {
                    query = FindByFriendId(userID, query);
                }
                else
                {
                    query = AllUserSee(userID, query);
                }
                query = query.OrderByDescending(g => g.UpdateDate);
                query = query.Skip(startIndex).Take(count);
                return query.ToList();
            }
        }
        /// <summary>
        /// 获得朋友博客的数量 
        /// </summary>
        /// <param name="MyUserID"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public int GetFriendBlogCount(int MyUserID, int userId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = db.GetTable<Blog>().AsQueryable();

                // Mirrors the branch in GetBlogByFriendId, so the count matches the paged list for
                // the same viewer and author.
                if (friendRepository.IsFriend(MyUserID, userId))
                {
                    query = FindByFriendId(userId, query);
                }
                else
                {
                    query = AllUserSee(userId, query);
                }
                
                return query.Count();
            }

        }

        /// <summary>
        /// Counts all of a user's posts with no access filter, giving the total that matches
        /// GetBlogs.
        /// </summary>
        public int GetBlogsCountByUserId(int userID)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = db.GetTable<Blog>().AsQueryable();
                query = FindByUserId(userID, query);
                return query.Count();
            }
        }

        /// <summary>
        /// Shared by GetBlogs and GetBlogsCountByUserId; it adds only the author filter.
        /// </summary>
        private IQueryable<Blog> FindByUserId(int userId, IQueryable<Blog> queryBlog)
        {
            queryBlog = queryBlog.Where(g => g.UserId == userId );
            return queryBlog;
        }

        /// <summary>
        /// 查询指定Id的博客
        /// </summary>
        /// <param name="blogID"></param>
        /// <returns></returns>
        public Blog GetBlog(int blogID)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Returns null for an unknown ID. The context is disposed on return, so the caller
                // gets an object no context here is tracking.
                Blog blog = db.GetTable<Blog>().Where(g => g.ID == blogID).SingleOrDefault();
                return blog;
            }

        }
        /// <summary>
        /// Returns the latest visits of the given CIdType to userID, newest first, at most top
        /// rows. The UserId check leaves out the user's visits to themselves.
        /// </summary>
        public List<Visited> GetTopVisitor(int userID,int top,int type)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var result = db.GetTable<Visited>().Where(f => userID == f.VisitedUserID && type == f.CIdType && userID != f.UserId).OrderByDescending(f => f.VisitedTime).Take(top);
                return result.ToList();
            }
        }
        /// <summary>
        /// Uses the same filter as GetTopVisitor, paged by row offset instead of capped.
        /// </summary>
        public List<Visited> GetVisitor(int userID, int type, int startIndex, int count)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var result = db.GetTable<Visited>().Where(f => userID == f.VisitedUserID && type == f.CIdType && userID != f.UserId).OrderByDescending(f => f.VisitedTime).Skip(startIndex).Take(count);
                return result.ToList();
            }
        }
        public int GetVisitorCount(int userID, int type)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // The ordering does not affect the count. The filter is the same as in GetVisitor,
                // so the total matches its pages.
                var result = db.GetTable<Visited>().Where(v => userID == v.VisitedUserID && type == v.CIdType && userID != v.UserId).OrderByDescending(v => v.VisitedTime);
                return result.Count();
            }
        }





        /// <summary>
        /// 更改博客被阅读数
        /// </summary>
        /// <param name="id"></param>
        public void UpdateReadCount(int id)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Each call adds one to ReadCount. For an unknown ID nothing is changed, so
                // SubmitChanges has no pending update to send.
                Blog bl = db.GetTable<Blog>().Where(b => b.ID == id).SingleOrDefault();
                if (bl != null)
                {
                    bl.ReadCount += 1;
                }
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Loads all of the user's posts and returns the ID of the first row in the order the
        /// database gives, since no OrderBy is applied. First throws if the user has no posts.
        /// </summary>
        public int FristBlogId(int userId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var blogs = db.GetTable<Blog>().Where(b => b.UserId == userId).ToList();
                return blogs.First().ID;
            }
        }

        /// <summary>
        /// Works like FristBlogId but returns the ID of the last loaded row. Last throws if the
        /// user has no posts.
        /// </summary>
        public int lastBlogId(int userId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var blogs = db.GetTable<Blog>().Where(b => b.UserId == userId).ToList();
                return blogs.Last().ID;
            }
        }

        /// <summary>
        /// Owner filter: matches on author only and lets every Access value through.
        /// </summary>
        private IQueryable<Blog> allBlogId_User(int userID, IQueryable<Blog> blogQuery)
        {

            blogQuery = blogQuery.Where(g => g.UserId == userID);
            return blogQuery;
        }

        public List<int> allBlogId(int MyUserId, int userId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = db.GetTable<Blog>().AsQueryable();
                // There are three cases: a viewer who differs from the author and is a friend gets
                // the friend filter; one who differs and is not a friend gets the public filter; a
                // viewer equal to the author gets every post. When the viewer is not a friend,
                // IsFriend is called a second time.
                if (MyUserId != userId && friendRepository.IsFriend(MyUserId, userId))
                {
                    query = FindByFriendId(userId, query);
                }
                else if (MyUserId != userId && !friendRepository.IsFriend(MyUserId, userId))
                {
                    query = AllUserSee(userId, query);       
                }
                else
                {
                    query = allBlogId_User(userId, query);
                }
                // Only IDs are selected, so the SQL returns a single column. No ordering is
                // applied.
                return query.Select(a => a.ID).ToList();
            }
        }
        /// <summary>
        /// 标签筛选博客
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="CId"></param>
        /// <param name="feedtype"></param>
        /// <returns></returns>
        public string GetTitle(int userId, int CId,int feedtype)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Joins Feed to Blog by using the feed's CId as the blog ID. The feed must belong
                // to userId and have the given type.
                var query = from f in db.GetTable<Feed>() 
                            from b in db.GetTable<Blog>() where f.CId==CId && f.Type==feedtype && b.ID==CId && f.UserId==userId
                            select b;
                var blog = query.FirstOrDefault();
                // Returns an empty string, not null, when no feed matches.
                return blog != null ? blog.Title :string.Empty;
            }
        }

        public List<Blog> GetTopBlog(int serverId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Joins posts to GameRole on the author's user ID, keeps one server, and puts the
                // most-read posts first.
                var query = from b in db.GetTable<Blog>()
                            from s in db.GetTable<GameRole>()
                            where s.ServerId == serverId && s.userId == b.UserId
                            orderby b.ReadCount descending
                            select b;
                // The result is capped at ten posts.
                return query.Take(10).ToList();
            }
        }
        /// <summary>
        /// 得到本服务器的rss最后一条记录
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public Blog GetRssLastBlogByUserId(int userId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {

                // Keeps the user's posts with BlogType 1 whose PublishDate differs from the fixed
                // date in the filter, with the newest PublishDate first.
                var query = db.GetTable<Blog>().Where(b => (b.PublishDate!=new DateTime(1900,1,1))&& b.UserId == userId && b.BlogType == 1).OrderByDescending(b => b.PublishDate);
                // Count runs one query and First runs a second. When nothing matches, the method
                // returns null instead of throwing.
                if (query.Count()!=0)
                {
                    return query.First();
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// 得到本服务器的rss数据
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<Blog> GetRssBlogByUserId(int userId)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                
                 // Unlike GetRssLastBlogByUserId, this applies no PublishDate exclusion, so posts
                 // carrying the fixed date are included.
                 var query=db.GetTable<Blog>().Where(b => b.UserId == userId && b.BlogType == 1).OrderByDescending(b => b.PublishDate);
                // Returns null, not an empty list, when the user has no matching posts, so callers
                // must test for null.
                if (query.Count() != 0)
                {
                    return query.ToList();
                }
                else
                {
                    return null;
                }
            }
            
        }
        /// <summary>
        /// 数据导入
        /// </summary>
        /// <param name="blogs"></param>
        /// <returns></returns>
        public List<Blog> AddBlogs(List<Blog> blogs)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // All the given blogs are inserted in one SubmitChanges call, and the same list
                // instance is returned.
                db.GetTable<Blog>().InsertAllOnSubmit(blogs);
                db.SubmitChanges();
                return blogs;
            }
        }
        /// <summary>
        /// 本服务器的热点文章
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public virtual List<Blog> GetHotBlog(int serverId,DateTime startDate,DateTime endDate,int startIndex,int count)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                // Keeps posts by users with a game role on the server whose UpdateDate falls in a
                // half-open range that includes startDate and excludes endDate. A range from the
                // first of one month to the first of the next therefore covers exactly that month.
                var query = from f in db.GetTable<Blog>() 
                            from g in db.GetTable<GameRole>() 
                            where g.ServerId == serverId && g.userId == f.UserId && f.UpdateDate>=startDate && f.UpdateDate<endDate
                                select f;
                // startIndex and count page by row offset, as in the other list methods.
                return query.Skip(startIndex).Take(count).ToList();
            }
        }
        /// <summary>
        /// 本服务器的热点文章总数
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public int GetHotBlogCount(int serverId, DateTime startDate, DateTime endDate)
        {
            using (RepositoryContext db = new RepositoryContext())
            {
                var query = from f in db.GetTable<Blog>()
                            from g in db.GetTable<GameRole>()
                            where g.ServerId == serverId && g.userId == f.UserId && f.UpdateDate >= startDate && f.UpdateDate < endDate
                            select f;
                // Uses the same join and range as GetHotBlog and counts the rows in memory after
                // loading them.
                return query.ToList().Count;
            }
        }

        #endregion
    }
}
