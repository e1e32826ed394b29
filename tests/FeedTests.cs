/*
 * Checks the static Feed methods, which reach the database through the feed repository put into
 * Singleton<IFeedRepository> before each test. AddFeed writes one entry for each user ID in its
 * list, and the tests read those entries back as DataEntities.Feed rows or through the Find
 * methods. Received gives user 2 three entries from others and one from himself, so the lists can
 * be checked for order, category, paging and for leaving out or keeping the user's own entries.
 */
using System.Linq;
using RenneDor.Dornevik.BusinessObjects;
using RenneDor.Dornevik.Core;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.SQLServerProvider;
using Xunit;

namespace RenneDor.Dornevik.Tests
{
    public class FeedTests : DbTest
    {
        public FeedTests()
        {
            // The static Feed methods use this instance, so it must be set before any of them run;
            // each test sets it again in its own instance.
            Singleton<IFeedRepository>.Instance = new FeedRepository();
        }

        /// <summary>User 2 receives "old" (category 1), "mid" (category 2), "new" (category 1) and his own "own".</summary>
        private static void Received()
        {
            Feed.AddFeed(1, "Ann", 0, [2], 1, 1, "old", Day(3, 1));
            Feed.AddFeed(3, "Bob", 0, [2], 1, 2, "mid", Day(3, 2));
            Feed.AddFeed(1, "Ann", 0, [2], 1, 1, "new", Day(3, 3));
            // Sent by user 2 to himself; the lists of others' entries must leave it out and
            // FindHimSelfFeeds must keep it.
            Feed.AddFeed(2, "Cat", 0, [2], 1, 1, "own", Day(3, 4));
        }

        [Fact]
        public void AddFeed_GivesEachFriendAnEntryWithTheGivenCid()
        {
            // One entry for each of users 2 and 3, both keeping the sender, name, CId 42, category
            // and text given.
            Feed.AddFeed(1, "Ann", 42, [2, 3], 1, 5, "hello", Day(3, 1));

            var feeds = Rows<DataEntities.Feed>();
            Assert.Equal(new[] { 2, 3 }, feeds.Select(f => f.UserId).OrderBy(id => id));
            Assert.All(feeds, f => Assert.Equal((1, "Ann", 42, 5, "hello"), (f.FromUserId, f.FromUserTrueName, f.CId, f.Category, f.Content)));
        }

        [Fact]
        public void AddFeed_OfTypes6To8_PointsEachEntrysCidAtItself()
        {
            foreach (int type in new[] { 6, 7, 8 })
            {
                // Three types times two friends make six entries, and for these types each entry's
                // CId is replaced by its own ID.
                Feed.AddFeed(1, "Ann", 42, [2, 3], type, 1, "post", Day(3, 1));
            }

            var feeds = Rows<DataEntities.Feed>();
            Assert.Equal(6, feeds.Length);
            Assert.All(feeds, f => Assert.Equal(f.ID, f.CId));
        }

        [Fact]
        public void FindFeeds_ListsOthersEntriesNewestFirst_WholeByCategoryAndPaged()
        {
            Received();

            // Newest first and without user 2's own entry.
            Assert.Equal(new[] { "new", "mid", "old" }, Feed.FindAllFeeds(2).Select(f => f.Content));
            Assert.Equal(new[] { "new", "old" }, Feed.FindFeeds(2, 1).Select(f => f.Content));
            // Start index 1 with page size 5 skips "new", the newest.
            Assert.Equal(new[] { "mid", "old" }, Feed.FindAllFeeds(2, 1, 5).Select(f => f.Content));
            Assert.Equal(new[] { "new" }, Feed.FindFeeds(2, 1, 0, 1).Select(f => f.Content));
            // A category that no entry has gives an empty list.
            Assert.Empty(Feed.FindFeeds(2, 9));
        }

        [Fact]
        public void FindHimSelfFeeds_ListsOnlyTheEntriesTheUserSentHimself()
        {
            Received();
            Feed.AddFeed(2, "Cat", 0, [2], 1, 1, "own2", Day(3, 5));

            Assert.Equal(new[] { "own2", "own" }, Feed.FindHimSelfFeeds(2, 0, 10).Select(f => f.Content));
            // Start index 1 skips the newest own entry, "own2".
            Assert.Equal(new[] { "own" }, Feed.FindHimSelfFeeds(2, 1, 10).Select(f => f.Content));
        }

        [Fact]
        public void DeleteFeedById_RemovesTheEntry_AndAnswersFalseForAnUnknownId()
        {
            Feed.AddFeed(1, "Ann", 0, [2], 1, 1, "hello", Day(3, 1));
            int id = Feed.FindAllFeeds(2).Single().ID;

            Assert.True(Feed.DeleteFeedById(id));
            Assert.Empty(Feed.FindAllFeeds(2));
            // A second delete of the same ID finds nothing and returns false.
            Assert.False(Feed.DeleteFeedById(id));
        }
    }
}
