/*
 * Checks the smaller repositories one by one, each test against a fresh database filled only with
 * the rows it needs. Shares, messages and moods are checked for newest-first order, paging by
 * start and size, and counts. Auth, blog types, friend groups, game areas and roles are checked
 * for add, update and delete behaviour and their lookups.
 */
using System.Linq;
using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.SQLServerProvider;
using Xunit;

namespace RenneDor.Dornevik.Tests
{
    public class SmallRepositoryTests : DbTest
    {
        [Fact]
        public void Shared_AddGetDelete()
        {
            var repository = new SharedRepository();
            // The first two arguments are the sender, as FromUserId 2 shows, and the next two
            // supply FirstUserName.
            Shared share = repository.AddShared(2, "Bob", 1, "Ann", 9, 1, "title", "text", Day(3, 1));

            Shared stored = repository.GetSharedInfo(share.ID);
            Assert.Equal(("title", "Ann", 2), (stored.Title, stored.FirstUserName, stored.FromUserId));
            // Deleting reports true once, and once the share is gone GetSharedInfo gives null and
            // a second delete reports false.
            Assert.True(repository.DeleteShared(share.ID));
            Assert.Null(repository.GetSharedInfo(share.ID));
            Assert.False(repository.DeleteShared(share.ID));
        }

        [Fact]
        public void Shared_UsersAndFriendsSharesAndCountPerSource()
        {
            Users(1, 2, 3);
            // User 1 has an unconfirmed friendship to user 2, which is enough for user 2's shares
            // to show up as friend shares.
            Add(new Friendship { UserId = 1, FriendId = 2 });
            var repository = new SharedRepository();
            repository.AddShared(2, "Bob", 2, "Bob", 9, 1, "first", "", Day(3, 1));
            repository.AddShared(2, "Bob", 2, "Bob", 8, 1, "second", "", Day(3, 2));
            repository.AddShared(3, "Cat", 2, "Bob", 9, 1, "stranger", "", Day(3, 3));

            // User 2's two shares come back newest first. The share sent by user 3 is not counted
            // for user 2.
            Assert.Equal(new[] { "second", "first" }, repository.GetUserShareds(2, 0, 10).Select(s => s.Title));
            Assert.Equal(2, repository.GetUserSharedsCount(2));
            // Start 1 skips "second", leaving "first".
            Assert.Equal(new[] { "first" }, repository.GetFriendShareds(1, 1, 10).Select(s => s.Title));
            Assert.Equal(2, repository.GetFriendSharedsCount(1));
            // The pair 9 and 1 matches "first" and "stranger", but not "second", which has 8.
            Assert.Equal(2, repository.GetSharedCount(9, 1));
        }

        [Fact]
        public void Auth_AddGetUpdate_AndAccessIsZeroWithoutARow()
        {
            var repository = new AuthRepository();
            repository.AddAuth(1, 2, 5);

            Assert.Equal(5, repository.GetAuth(1).Single().Access);
            Assert.True(repository.UpdateAuth(1, 2, 7));
            Assert.Equal(7, repository.GetAccessPopedom((AuthCategory)2, 1));
            // Category 3 has no row for user 1, so access comes back as 0 instead of failing.
            Assert.Equal(0, repository.GetAccessPopedom((AuthCategory)3, 1));
        }

        [Fact]
        public void BlogType_DeleteRemovesOnlyThatBlogsLinks()
        {
            var repository = new BlogTypeRepository();
            repository.Add(5, 1, 2, Day(3, 1));
            repository.Add(5, 2, 2, Day(3, 1));
            repository.Add(6, 1, 2, Day(3, 1));

            // Deleting blog 5 removes both of its type links and keeps blog 6's.
            repository.Delete(5);

            Assert.Equal(6, Rows<BlogTypeMap>().Single().BlogID);
        }

        [Fact]
        public void FriendGroup_InsertGetRenameDelete()
        {
            var repository = new FriendGroupRepository();
            FriendGroup group = repository.Insert(new FriendGroup { GroupName = "guild" });

            // Update matches the group by ID alone, using a new object rather than the one Insert
            // returned.
            repository.Update(new FriendGroup { ID = group.ID, GroupName = "raid" });
            Assert.Equal("raid", repository.GetSingle(group.ID).GroupName);
            repository.Delete(group.ID);
            Assert.Null(repository.GetSingle(group.ID));
        }

        [Fact]
        public void GameArea_ListsTheAreasOfOneGame()
        {
            Add(new GameArea { GameId = 1 }, new GameArea { GameId = 1 }, new GameArea { GameId = 2 });

            Assert.Equal(2, new GameAreaRepository().GetGameAreaByGameId(1).Count);
        }

        [Fact]
        public void Message_SendListCountMarkReadDelete()
        {
            var repository = new MessageRepository();
            // The four messages get IDs 1 to 4 in insert order. Lists come back newest first, so
            // user 1 sees 3, 2, 1.
            repository.AddMessage(new Message { ToId = 1, Type = 1, SendDate = Day(3, 1), IsNew = true });
            repository.AddMessage(new Message { ToId = 1, Type = 2, SendDate = Day(3, 2), IsNew = true });
            repository.AddMessage(new Message { ToId = 1, Type = 1, SendDate = Day(3, 3), IsNew = false });
            repository.AddMessage(new Message { ToId = 2, Type = 1, SendDate = Day(3, 4), IsNew = true });

            int[] all = repository.GetMessage(1, null, 0, 10).Select(m => m.ID).ToArray();
            Assert.Equal(new[] { 3, 2, 1 }, all);
            // Type 1 holds messages 3 and 1, and start 1 skips 3.
            Assert.Equal(new[] { 1 }, repository.GetMessage(1, 1, 1, 10).Select(m => m.ID));
            Assert.Equal((3, 2), (repository.GetMessageCount(1, null), repository.GetMessageCount(1, 1)));
            // Messages 1 and 2 are new, but only 1 is type 1. Marking both as read brings the new
            // count to 0.
            Assert.Equal((2, 1), (repository.GetNewMessageCount(1, null), repository.GetNewMessageCount(1, 1)));

            repository.ChangeMessageState([1, 2]);
            Assert.Equal(0, repository.GetNewMessageCount(1, null));
            Assert.True(repository.DeleteMessage([1, 3]));
            Assert.Equal(new[] { 2 }, repository.GetMessage(1, null, 0, 10).Select(m => m.ID));
        }

        [Fact]
        public void Mood_PagedStatusesCountGetDelete()
        {
            Add(new UserStatus { UserId = 1, UpdateTime = Day(3, 1) }, new UserStatus { UserId = 1, UpdateTime = Day(3, 2) },
                new UserStatus { UserId = 2, UpdateTime = Day(3, 3) });
            var repository = new MoodRepository();

            // Statuses come back newest first, and start 1 with size 1 leaves status 1. Deleting
            // status 1 does not touch status 2.
            Assert.Equal(new[] { 2, 1 }, repository.GetAllByUserId(1, 0, 10).Select(s => s.ID));
            Assert.Equal(new[] { 1 }, repository.GetAllByUserId(1, 1, 1).Select(s => s.ID));
            Assert.Equal(2, repository.GetAllByUserIdCount(1));
            repository.DeleteUserStatus(1);
            Assert.Null(repository.GetStatusById(1));
            Assert.Equal(2, repository.GetStatusById(2).ID);
        }

        [Fact]
        public void Role_CreateGetUpdateAndNameTakenInOneGameOnly()
        {
            Users(1);
            GameWithServers();
            var repository = new RoleRepository();

            // Creating a role also adds one HzPy row for the role name, of type Pinyin.
            Assert.True(repository.CreateRole(new GameRole { userId = 1, GameId = 1, RoleName = "Hero", ServerId = 1 }));
            Assert.Equal(("Hero", (int)KeyType.Pinyin), Rows<HzPy>().Select(h => (h.Key, h.Type)).Single());
            Assert.True(repository.IsExist(1));
            Assert.False(repository.IsExist(2));

            repository.UpdateGameRole(new GameRole { userId = 1, GameId = 1, RoleName = "Hero2", ServerId = 2, Remark = "tank" });
            // UpdateOrdId stores 7 as the role's OrgId, on top of the new name, remark and server
            // set by the update just before.
            repository.UpdateOrdId(1, 7);
            GameRole role = repository.GetRoleGame(1);
            Assert.Equal(("Hero2", "tank", 7), (role.RoleName, role.Remark, role.OrgId));
            Assert.Equal(2, repository.GetServerIdByUserId(1));
            // "Hero2" is taken in game 1, so the check returns true there and false for game 2.
            Assert.True(repository.validateRoleName("Hero2", 1));
            Assert.False(repository.validateRoleName("Hero2", 2));
        }
    }
}
