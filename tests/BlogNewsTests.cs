/*
 * Checks BlogRepository and ServerNewsRepository against the DbTest database. Blog tests build
 * posts through Post with a chosen access level and update date, then compare the IDs each query
 * returns for the owner, a friend and a stranger, for an org, for a month and for a date range.
 * Friendship is set up through FriendRepository, the same kind of repository BlogRepository is
 * built with. Server news tests insert rows through Item, all on ServerID 1, and check updates,
 * deletions, and lists bounded by dates and matched by tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.SQLServerProvider;
using Xunit;

namespace RenneDor.Dornevik.Tests
{
    public class BlogNewsTests : DbTest
    {
        /// <summary>
        /// The friend repository is what lets the blog queries tell a friend from a stranger in the
        /// access checks below.
        /// </summary>
        private readonly BlogRepository blogs = new BlogRepository(new FriendRepository());
        private readonly ServerNewsRepository news = new ServerNewsRepository();

        private Blog Post(int userId, int access, DateTime updated, int blogType = 0, DateTime? published = null)
        {
            // The title is "t" plus the day of the update date, and PublishDate defaults to the
            // update date unless one is given.
            var blog = new Blog { UserId = userId, Title = "t" + updated.Day, Access = access, UpdateDate = updated, BlogType = blogType, PublishDate = published ?? updated };
            blogs.AddBlogs(new List<Blog> { blog });
            return blog;
        }

        [Fact]
        public void Blog_AddGetUpdateReadCountDeleteAndImport()
        {
            Blog blog = blogs.AddBlog(1, "title", "text", Day(3, 1), 0, Day(3, 1), "link");
            // Updates title, text, date and access; the two UpdateReadCount calls raise ReadCount
            // from 0 to 2, and SourceLink stays as AddBlog set it.
            blogs.UpdateBlog(blog.ID, "new title", "new text", Day(3, 2), 2);
            blogs.UpdateReadCount(blog.ID);
            blogs.UpdateReadCount(blog.ID);

            Blog stored = blogs.GetBlog(blog.ID);
            Assert.Equal(("new title", "new text", Day(3, 2), 2, 2, "link"), (stored.Title, stored.Content, stored.UpdateDate, stored.Access, stored.ReadCount, stored.SourceLink));
            blogs.DeleteBlog(blog.ID);
            Assert.Null(blogs.GetBlog(blog.ID));

            // AddBlogs returns the inserted blogs with their IDs set, so each can be fetched again
            // by ID.
            var imported = blogs.AddBlogs(new List<Blog> { new Blog { UserId = 1, Title = "a" }, new Blog { UserId = 1, Title = "b" } });
            Assert.Equal(new[] { "a", "b" }, imported.Select(b => blogs.GetBlog(b.ID).Title));
        }

        [Fact]
        public void Blog_OwnerFriendAndStrangerSeeTheirPosts_WithCountsAndIds()
        {
            Users(1, 2, 3);
            // Makes user 2 a friend of user 1; the checks below expect user 2 to see the access 2
            // post and user 3 not to.
            new FriendRepository().Through(2, 1, null);
            // Access 0 is expected visible to everyone, 1 only to the owner and 2 to the owner and
            // friends; days 1 to 3 fix the order.
            Blog open = Post(1, 0, Day(3, 1));
            Blog hidden = Post(1, 1, Day(3, 2));
            Blog friends = Post(1, 2, Day(3, 3));

            // The owner's list is newest update first and holds all three posts.
            Assert.Equal(new[] { friends.ID, hidden.ID, open.ID }, blogs.GetBlogs(1, 0, 10).Select(b => b.ID));
            Assert.Equal(3, blogs.GetBlogsCountByUserId(1));
            Assert.Equal(new[] { friends.ID, open.ID }, blogs.GetBlogByFriendId(2, 1, 0, 10).Select(b => b.ID));
            Assert.Equal(2, blogs.GetFriendBlogCount(2, 1));
            Assert.Equal(new[] { open.ID }, blogs.GetBlogByFriendId(3, 1, 0, 10).Select(b => b.ID));
            Assert.Equal(1, blogs.GetFriendBlogCount(3, 1));
            // allBlogId takes the viewer first and the owner second and returns IDs oldest first,
            // filtered by the same access rules.
            Assert.Equal(new[] { open.ID, hidden.ID, friends.ID }, blogs.allBlogId(1, 1));
            Assert.Equal(new[] { open.ID, friends.ID }, blogs.allBlogId(2, 1));
            Assert.Equal(new[] { open.ID }, blogs.allBlogId(3, 1));
            // FristBlogId gives the oldest post (open, day 1) and lastBlogId the newest (friends,
            // day 3).
            Assert.Equal((open.ID, friends.ID), (blogs.FristBlogId(1), blogs.lastBlogId(1)));
        }

        [Fact]
        public void Blog_OrgBlogsThroughCType2_AndAMonthsBlogs()
        {
            Blog march = Post(1, 0, Day(3, 5));
            Blog april = Post(1, 0, Day(4, 1));
            var types = new BlogTypeRepository();
            // Both posts are tied to org 9, but only march's third argument is 2, and only march
            // is listed and counted for the org.
            types.Add(march.ID, 9, 2, Day(3, 5));
            types.Add(april.ID, 9, 1, Day(4, 1));

            Assert.Equal(new[] { march.ID }, blogs.GetBlogByOrgId(9, 0, 10).Select(b => b.ID));
            Assert.Equal(1, blogs.GetBlogCount(9));
            Assert.Equal(new[] { march.ID }, blogs.NowMonthBlogs("2010-3", 1, 0, 10).Select(b => b.ID));
            // The month string must match without a leading zero: "2010-3" finds march's post but
            // "2010-03" finds nothing.
            Assert.Equal((1, 0), (blogs.NowMonthBlogsCount("2010-3", 1), blogs.NowMonthBlogsCount("2010-03", 1)));
        }

        [Fact]
        public void Blog_VisitorsLeaveOutTheOwnersOwnVisits()
        {
            // Of four visits to user 1, one is the owner's own (day 3) and one has CIdType 2; only
            // the visits by users 2 and 3 count.
            Add(new Visited { UserId = 2, VisitedUserID = 1, CIdType = 1, VisitedTime = Day(3, 1) },
                new Visited { UserId = 3, VisitedUserID = 1, CIdType = 1, VisitedTime = Day(3, 2) },
                new Visited { UserId = 1, VisitedUserID = 1, CIdType = 1, VisitedTime = Day(3, 3) },
                new Visited { UserId = 4, VisitedUserID = 1, CIdType = 2, VisitedTime = Day(3, 4) });

            // The top visitor is the latest remaining one, user 3; GetVisitor with start index 1
            // skips user 3 and gives user 2.
            Assert.Equal(new[] { 3 }, blogs.GetTopVisitor(1, 1, 1).Select(v => v.UserId));
            Assert.Equal(new[] { 2 }, blogs.GetVisitor(1, 1, 1, 10).Select(v => v.UserId));
            Assert.Equal(2, blogs.GetVisitorCount(1, 1));
        }

        [Fact]
        public void Blog_TitleTopHotAndRss()
        {
            Users(1, 2);
            GameWithServers();
            Add(new GameRole { userId = 1, ServerId = 1 }, new GameRole { userId = 2, ServerId = 2 });
            // Users 1 and 2 have game roles on servers 1 and 2; user 3 has no user row and no
            // role, and its post has BlogType 1 with PublishDate set to 1 January 1900.
            Blog first = Post(1, 0, Day(3, 1), 1);
            Blog second = Post(1, 0, Day(3, 2), 1);
            Post(2, 0, Day(3, 3));
            Post(3, 0, Day(3, 4), 1, new DateTime(1900, 1, 1));
            blogs.UpdateReadCount(second.ID);
            // A type 7 feed of user 3 pointing at first, so GetTitle finds first's title for type
            // 7 and returns "" for type 6.
            Add(new DataEntities.Feed { UserId = 3, CId = first.ID, Type = 7 });

            Assert.Equal((first.Title, ""), (blogs.GetTitle(3, first.ID, 7), blogs.GetTitle(3, first.ID, 6)));
            // Only user 1's two posts come back, second first; second is both newer and the one
            // read once.
            Assert.Equal(new[] { second.ID, first.ID }, blogs.GetTopBlog(1).Select(b => b.ID));
            // The range from day 2 to day 3 takes second (updated day 2) and leaves out first (day
            // 1), so the lower bound is inclusive here.
            Assert.Equal(new[] { second.ID }, blogs.GetHotBlog(1, Day(3, 2), Day(3, 3), 0, 10).Select(b => b.ID));
            Assert.Equal(1, blogs.GetHotBlogCount(1, Day(3, 2), Day(3, 3)));
            Assert.Equal(second.ID, blogs.GetRssLastBlogByUserId(1).ID);
            Assert.Equal(new[] { second.ID, first.ID }, blogs.GetRssBlogByUserId(1).Select(b => b.ID));
            // A user with no matching posts gets null rather than an empty list: user 2, whose
            // only post has BlogType 0, and user 3.
            Assert.Null(blogs.GetRssBlogByUserId(2));
            Assert.Null(blogs.GetRssLastBlogByUserId(3));
        }

        private static ServerNews Item(int cId, int tagType, int tagId, string tagName, int day) =>
            new ServerNews { cID = cId, TagType = tagType, TagID = tagId, TagName = tagName, ServerID = 1, UpdateDate = Day(3, day) };

        [Fact]
        public void ServerNews_InsertFindUpdateAndDelete()
        {
            // cID 5 has two TagType 1 rows (tags 1 and 2) and one TagType 2 row (tag 3); cID 6 has
            // one TagType 1 row (tag 4).
            news.InsertAll(new List<ServerNews> { Item(5, 1, 1, "a", 1), Item(5, 1, 2, "b", 1), Item(5, 2, 3, "c", 1), Item(6, 1, 4, "d", 1) });

            List<int> ids = news.GetIDsByBlogIDAndTagType(5, 1);
            Assert.Equal(new[] { 1, 2 }, news.GetTagIDByBlogID(5, 1).Select(n => n.TagID));
            news.UpdateByBlogID(5, 1, "title", "text", 3);
            // Only the two rows with cID 5 and TagType 1 get the title and access; the others keep
            // null and 0.
            Assert.Equal(new[] { ("title", 3), ("title", 3), (null, 0), (null, 0) }, Rows<ServerNews>().Select(n => (n.Title, n.Access)));

            Assert.True(news.Delete(ids[0]));
            // Deleting an ID already gone returns false.
            Assert.False(news.Delete(ids[0]));
            // The literal 4 is taken as the fourth row's ID, so the test relies on IDs counting
            // from 1 in insert order; only tag 3's row is left.
            news.DelAll(new List<int> { ids[1], 4 });
            Assert.Equal(new[] { 3 }, Rows<ServerNews>().Select(n => n.TagID));
        }

        [Fact]
        public void ServerNews_ListsByTagIdAndTagNameWithinExclusiveDates()
        {
            // Days 1 and 4 lie on the range bounds passed below and are left out because the
            // bounds are exclusive.
            news.InsertAll(new List<ServerNews> { Item(5, 1, 1, "raid night", 1), Item(5, 1, 1, "raid", 2), Item(5, 1, 2, "big raids", 3), Item(5, 1, 1, "raid", 4) });

            // Of the tag 1 rows only day 2's is inside the range; day 3's row has TagID 2.
            Assert.Equal(new[] { "raid" }, news.GetServerNewsList(1, 1, Day(3, 1), Day(3, 4), 0, 10).Select(n => n.TagName));
            Assert.Equal(1, news.GetServerNewsCount(1, 1, Day(3, 1), Day(3, 4)));
            // Name matching finds "raid" and "big raids", so the name may occur inside a longer
            // one; rows come in date order, day 2 then day 3.
            Assert.Equal(new[] { "raid", "big raids" }, news.GetServerNewsListByTagName("raid", 1, Day(3, 1), Day(3, 4), 0, 10).Select(n => n.TagName));
            Assert.Equal(2, news.GetServerNewsCountByTagName("raid", 1, Day(3, 1), Day(3, 4)));
            // With 2 as the second argument nothing is found, though a TagID 2 row lies inside the
            // range; every Item has ServerID 1.
            Assert.Empty(news.GetServerNewsList(1, 2, Day(3, 1), Day(3, 4), 0, 10));
        }
    }
}
