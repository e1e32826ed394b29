/*
 * Checks the approve, comment and user tag repositories against the database that DbTest prepares.
 * Each test inserts its own rows and then reads them back through the repository, comparing IDs,
 * counts and loaded related rows. Approve rows are made by Send, whose day number sets SentDate,
 * so list order can be checked against known dates rather than insert order. Comment rows tie a
 * reply to its parent by putting the parent's ID in CId with CIdType "reply".
 */
using System.Linq;
using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.SQLServerProvider;
using Xunit;

namespace RenneDor.Dornevik.Tests
{
    public class ApproveCommentTagTests : DbTest
    {
        private readonly ApproveRepository approves = new ApproveRepository();
        private readonly CommentRepository comments = new CommentRepository();

        public ApproveCommentTagTests()
        {
            // xUnit builds a new instance for every test, so each test starts with users 1 to 3;
            // page[0].FromUser.TrueName being "user3" depends on these rows.
            Users(1, 2, 3);
        }

        /// <summary>
        /// The tests read the returned object's ID after Insert, so Insert is expected to write the
        /// generated key back onto it.
        /// </summary>
        private Approve Send(int from, int to, int type, int day, bool isNew = true, bool isDeleted = false)
        {
            var approve = new Approve { FromUserID = from, ToUserID = to, Type = type, SentDate = Day(3, day), IsNew = isNew, IsDeleted = isDeleted };
            approves.Insert(approve);
            return approve;
        }

        [Fact]
        public void Approve_RequestsToAUser_ExistCountsMarkReadStatusOperateDelete()
        {
            // Two type 1 requests to user 1 (days 1 and 2) and one type 4 row (day 3), which the
            // type 1 lists and counts below must leave out.
            Approve older = Send(2, 1, 1, 1);
            Approve newer = Send(3, 1, 1, 2);
            Send(2, 1, 4, 3);

            Assert.True(approves.Exist(2, 1, 1));
            // Once the older request has been operated on, Exist no longer finds a pending request
            // from user 2, although the row itself is still listed below.
            approves.UpdateOperate(older.ID, 1);
            Assert.False(approves.Exist(2, 1, 1));

            var page = approves.GetApprovesByToId(1, 0, 10);
            // Newest SentDate first: newer (day 2) before older (day 1), and the type 4 row of day
            // 3 is absent.
            Assert.Equal(new[] { newer.ID, older.ID }, page.Select(a => a.ID));
            Assert.Equal("user3", page[0].FromUser.TrueName);
            // A start index of 1 skips the first row of the page, leaving only older.
            Assert.Equal(new[] { older.ID }, approves.GetApprovesByToId(1, 1, 10).Select(a => a.ID));
            Assert.Equal((2, 2), (approves.GetApproveCountByToId(1), approves.GetNewApproveCountByToId(1)));

            // UpdateIsNew marks all of user 1's messages read; ChangeStatus then sets newer back
            // to new, so the new count rises from 0 to 1.
            approves.UpdateIsNew(1);
            Assert.Equal(0, approves.NewMessageCount(1));
            approves.ChangeStatus(newer.ID, true);
            Assert.Equal(1, approves.GetNewApproveCountByToId(1));
            approves.Delete(newer.ID);
            Assert.Equal(1, approves.GetApproveCountByToId(1));
        }

        [Fact]
        public void Approve_GuestMessages_ListsAndCounts()
        {
            // Inserted out of date order, so second gets the smaller ID; the FriendMessages check
            // below therefore shows ordering by SentDate ascending, not by ID.
            Approve second = Send(3, 1, 1, 2);
            Approve first = Send(2, 1, 1, 1);
            Approve join = Send(2, 1, 4, 3);
            Send(3, 1, 4, 4, isNew: false);

            Assert.Equal(new[] { first.ID, second.ID }, approves.FriendMessages(1, 0, 10).Select(a => a.ID));
            // Only the new type 4 row is listed; the last row, from user 3 and already read, is
            // left out.
            Assert.Equal(new[] { join.ID }, approves.GetJoinMessage(1, 0, 10).Select(a => a.ID));
            // MessagesCount counts all four rows whatever their type, while NewMessageCount leaves
            // out the one row sent with isNew false.
            Assert.Equal((4, 3), (approves.MessagesCount(1), approves.NewMessageCount(1)));
            Assert.Equal(first.SentDate, approves.GetToMessage(first.ID).SentDate);
        }

        [Fact]
        public void Approve_GetMessagesByType_SkipsDeletedAndReadRows_AndLoadsBothUsersProfileAndContact()
        {
            // Profile and Contact rows for both users, so the loaded FromUser and ToUser each have
            // something to load.
            Add(new Profile { UserId = 1 }, new Profile { UserId = 2 });
            Add(new Contact { UserId = 1 }, new Contact { UserId = 2 });
            // Of three type 5 rows, only kept is neither deleted nor read; Single below fails if
            // either of the others is returned.
            Approve kept = Send(2, 1, 5, 1);
            Send(2, 1, 5, 2, isDeleted: true);
            Send(2, 1, 5, 3, isNew: false);

            Approve message = approves.GetMessagesByType(1, 5).Single();

            Assert.Equal(kept.ID, message.ID);
            Assert.Equal((2, 2, 1, 1), (message.FromUser.Profile.UserId, message.FromUser.Contact.UserId, message.ToUser.Profile.UserId, message.ToUser.Contact.UserId));
        }

        [Fact]
        public void Approve_GetMessagesInfo_IsAMessageToTheUser_OrNull()
        {
            Approve only = Send(2, 1, 1, 1);

            Assert.Equal(only.ID, approves.GetMessagesInfo(1).ID);
            Send(3, 1, 4, 2);
            // With two messages to user 1 the test checks only the recipient, not which one is
            // returned; user 2 has none, so the result is null.
            Assert.Equal(1, approves.GetMessagesInfo(1).ToUserID);
            Assert.Null(approves.GetMessagesInfo(2));
        }

        [Fact]
        public void Comment_SaveListPageCount()
        {
            int first = comments.SaveComment(new Comment { CId = 7, CIdType = "blog" });
            int second = comments.SaveComment(new Comment { CId = 7, CIdType = "blog" });
            comments.SaveComment(new Comment { CId = 7, CIdType = "reply" });

            // The "reply" row with the same CId is not a blog comment and is left out; the two
            // blog comments come back in insert order.
            Assert.Equal(new[] { first, second }, comments.GetComments(7, "blog").Select(c => c.ID));
            // Start index 1 with count 5 skips first, and the enum overload matches rows whose
            // CIdType is "blog".
            Assert.Equal(new[] { second }, comments.GetComments(7, CommentType.blog, 1, 5).Select(c => c.ID));
            Assert.Equal(2, comments.GetCommentsCount(7, CommentType.blog));
        }

        [Fact]
        public void Comment_DeleteACommentWithItsReplies_AndAReply()
        {
            int comment = comments.SaveComment(new Comment { CId = 7, CIdType = "blog" });
            // The reply's CId is the parent comment's ID, which is how deleting the parent finds
            // it.
            int reply = comments.SaveComment(new Comment { CId = comment, CIdType = "reply" });
            int other = comments.SaveComment(new Comment { CId = 8, CIdType = "blog" });
            int otherReply = comments.SaveComment(new Comment { CId = other, CIdType = "reply" });

            Assert.True(comments.DeleteComment(comment));
            Assert.DoesNotContain(Rows<Comment>(), c => c.ID == comment || c.ID == reply);
            // A second delete of the same ID finds nothing and returns false.
            Assert.False(comments.DeleteComment(comment));
            // DeleteReply removes only that reply, so the other article's comment stays.
            Assert.True(comments.DeleteReply(otherReply));
            Assert.Equal(new[] { other }, Rows<Comment>().Select(c => c.ID));
        }

        [Fact]
        public void Comment_DeleteAnArticlesCommentsWithTheirReplies()
        {
            int comment = comments.SaveComment(new Comment { CId = 7, CIdType = "blog" });
            comments.SaveComment(new Comment { CId = comment, CIdType = "reply" });
            int other = comments.SaveComment(new Comment { CId = 8, CIdType = "blog" });

            // Deleting by article removes comment (CId 7) and its reply (CId comment) but not the
            // comment on article 8.
            Assert.True(comments.DeleteComment(7, CommentType.blog));
            Assert.Equal(new[] { other }, Rows<Comment>().Select(c => c.ID));
        }

        [Fact]
        public void UserTag_AddOnceListWithUserAndTagUpdateDelete()
        {
            Add(new Tag { ID = 10 }, new Tag { ID = 11 });
            var repository = new UserCustomTagRepository();
            repository.AddShip(1, 10);
            // Adding the same user and tag twice leaves one link, as Single below requires.
            repository.AddShip(1, 10);

            UserCustomTag link = repository.GetUserCustomTag(1).Single();
            Assert.Equal(("user1", 10), (link.User.TrueName, link.Tag.ID));

            repository.UpdateShip(link.ID, 11);
            // After UpdateShip points the link at tag 11, no link to tag 10 exists, so deleting by
            // tag 10 fails and deleting by tag 11 succeeds.
            Assert.False(repository.DelShip(1, 10));
            Assert.True(repository.DelShip(1, 11));
            repository.AddShip(1, 10);
            // The one-argument DelShip deletes by the link's own ID.
            repository.DelShip(repository.GetUserCustomTag(1).Single().ID);
            Assert.Empty(repository.GetUserCustomTag(1));
        }
    }
}
