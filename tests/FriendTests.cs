/*
 * Checks the friendship repository against a fresh database that holds users 1 to 4. The first
 * test covers one-way requests, confirmed two-way friendships and deletion. The second loads
 * friends with their profiles, contacts and game roles, then checks paging, name searches, counts
 * and group settings.
 */
using System.Linq;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.SQLServerProvider;
using Xunit;

namespace RenneDor.Dornevik.Tests
{
    public class FriendTests : DbTest
    {
        private readonly FriendRepository friends = new FriendRepository();

        public FriendTests()
        {
            Users(1, 2, 3, 4);
        }

        [Fact]
        public void Friend_ThroughAddInsertExistIsFriendConfirmedListDelete()
        {
            // Through is expected to write two confirmed rows, 1 to 2 and 2 to 1, while
            // AddFriendship writes a single unconfirmed row, 1 to 3.
            friends.Through(1, 2, "hi");
            friends.AddFriendship(new Friendship { UserId = 1, FriendId = 3 });
            Friendship inserted = friends.Insert(new Friendship { UserId = 4, FriendId = 1, IsConfirmed = true });

            Assert.Equal(new[] { (1, 2, true), (2, 1, true) }, Rows<Friendship>().Take(2).Select(f => (f.UserId, f.FriendId, f.IsConfirmed)));
            Assert.True(inserted.ID > 0);
            Assert.True(friends.IsFriend(2, 1) && friends.IsFriend(4, 1));
            Assert.True(friends.Exist(1, 3));
            // Exist only needs a row in the given direction, while IsFriend also needs that row to
            // be confirmed.
            Assert.False(friends.IsFriend(1, 3));
            Assert.False(friends.Exist(3, 1));
            Assert.Equal(new[] { 2 }, friends.GetConfirmedFriends(1).Select(f => f.FriendId));

            // Deleting 2 to 1 removes both directions of that pair but leaves the row 1 to 3.
            friends.Delete(2, 1);
            Assert.False(friends.Exist(1, 2) || friends.Exist(2, 1));
            Assert.True(friends.Exist(1, 3));
        }

        [Fact]
        public void Friend_ListsWithUsersLoaded_CountsRoleNameSearchAndGroups()
        {
            GameWithServers();
            Add(new Profile { UserId = 2 }, new Profile { UserId = 3 });
            Add(new Contact { UserId = 2 }, new Contact { UserId = 3 });
            Add(new GameRole { userId = 2, ServerId = 1, RoleName = "Dragonslayer" }, new GameRole { userId = 3, ServerId = 2, RoleName = "Healer" });
            friends.Through(1, 2, null);
            friends.Through(1, 3, null);
            friends.AddFriendship(new Friendship { UserId = 1, FriendId = 4 });

            Friendship first = friends.GetFriends(1, 0, 1).Single();
            Assert.Equal(("user2", 2, 2, "North", "Warcraft"), (first.FriendUser.TrueName, first.FriendUser.Profile.UserId, first.FriendUser.Contact.UserId,
                first.FriendUser.GameRole.Single().Server.Name, first.FriendUser.GameRole.Single().Server.Game.Name));
            Assert.Equal(new[] { 2, 3, 4 }, friends.GetFriends(1).Select(f => f.FriendUser.ID));
            // An empty search matches all three friends, while "er3" matches only the true name
            // user3.
            Assert.Equal(3, friends.GetFriends(1, "").Count);
            Assert.Equal(new[] { 3 }, friends.GetFriends(1, "er3").Select(f => f.FriendUser.ID));
            // Only the two confirmed friendships are counted, not the one-way request to user 4.
            Assert.Equal(2, friends.GetFriendsCount(1));
            // "slay" is found in user 2's role name Dragonslayer, not in any true name.
            Assert.Equal(1, friends.GetFriendsCountByFriendName(1, "slay"));
            Assert.Equal(new[] { 2 }, friends.GetFriendsByFriendNameAndUserId(1, "slay", 0, 10).Select(f => f.FriendUser.ID));
            Assert.Empty(friends.GetFriendsByFriendNameAndUserId(1, "slay", 1, 10));

            friends.UpdateGroupSetting(1, 2, 5);
            // The filter keeps only the pair 1 and 2, since 1 + 2 = 3 while 1 + 3 and 1 + 4 do
            // not. The setting changes the 1 to 2 row and leaves 2 to 1 at group 0.
            Assert.Equal(new[] { (1, 2, 5), (2, 1, 0) }, Rows<Friendship>().Where(f => f.FriendId + f.UserId == 3).Select(f => (f.UserId, f.FriendId, f.GroupId)));
        }
    }
}
