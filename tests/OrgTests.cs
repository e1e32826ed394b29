/*
 * Checks the organisation repository against a fresh database with users 1 to 4 and game 1 with
 * its two servers. Orgs are made through one helper, so creator, date and fixed arguments stay the
 * same unless a test overrides them. The tests cover creation with its side rows, membership and
 * roles, member lists split by approval, settings and contacts, links to games and servers, a
 * user's orgs, searches with paging, and friendships between orgs.
 */
using System.Linq;
using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.DataProvider.Enumeration;
using RenneDor.Dornevik.SQLServerProvider;
using Xunit;

namespace RenneDor.Dornevik.Tests
{
    public class OrgTests : DbTest
    {
        private readonly OrgRepository orgs = new OrgRepository();

        public OrgTests()
        {
            Users(1, 2, 3, 4);
            GameWithServers();
        }

        /// <summary>
        /// Passes fixed text, two 1 arguments, a March 2010 date chosen by day, and user 1 as
        /// creator unless another is given.
        /// </summary>
        private Org Create(string name, int creator = 1, int day = 1) => orgs.InsertOrg(name, 1, 1, "desc", "url", Day(3, day), creator);

        [Fact]
        public void Org_CreateGetInfoAndDelete()
        {
            Org org = Create("Knights");
            orgs.InsertOrgGameMap(org.ID, 1, "Warcraft", Day(3, 1));
            orgs.InsertOrgServerMap(org.ID, "Knights", 1, "North");

            // Creating an org also adds one map row for the creator, with RoleId 3 and State 2,
            // and one HzPy row keyed by the org name.
            Assert.Equal((1, 3, 2), Rows<UserOrgMap>().Select(m => (m.UserId, m.RoleId, m.State)).Single());
            Assert.Equal(("Knights", (int)KeyType.Org), Rows<HzPy>().Select(h => (h.Key, h.Type)).Single());
            Assert.Equal(("Knights", 1), (orgs.GetOrgByOrgId(org.ID).Name, orgs.GetOrgByOrgId(org.ID).Creator));
            Assert.Equal(org.ID, orgs.GetOrgByName("Knights").ID);
            Assert.Throws<OrgNotFoundException>(() => orgs.GetOrgByName("Nobody"));
            Org info = orgs.GetOrgInfo(org.ID);
            Assert.Equal(("Warcraft", "North"), (info.OrgGameMaps.Single().Game.Name, info.OrgServerMap.Server.Name));

            // The three deletes cover an org with no game or server rows, one whose game was added
            // twice, and one with both kinds of map. Afterwards all four tables must be empty.
            Org bare = Create("Lancers");
            Org twoGames = Create("Watch");
            orgs.AddGame(twoGames.ID, 1);
            orgs.AddGame(twoGames.ID, 1);
            orgs.DeleteOrg(bare.ID);
            orgs.DeleteOrg(twoGames.ID);
            orgs.DeleteOrg(org.ID);
            Assert.True(Rows<Org>().Length + Rows<UserOrgMap>().Length + Rows<OrgGameMap>().Length + Rows<OrgServerMap>().Length == 0);
        }

        [Fact]
        public void Org_Membership()
        {
            Org org = Create("Knights");

            Assert.Equal(1, orgs.InsertUserOrgMap(2, org.ID, 1, 1).Rank);
            Assert.True(orgs.IsUserInOrg(2, org.ID));
            Assert.False(orgs.IsUserInOrg(3, org.ID));
            // The Single lookup below requires that AddMember leaves user 2 with only one map row.
            orgs.AddMember(2, org.ID, 1, 2);
            orgs.SetRole(2, org.ID, 2);
            // Role and GetOrgId both give 0 for a user with no membership.
            Assert.Equal((2, 0), (orgs.Role(2, org.ID), orgs.Role(3, org.ID)));
            Assert.Equal((org.ID, 0), (orgs.GetOrgId(2), orgs.GetOrgId(3)));
            Assert.Equal("Knights", orgs.GetOrgByUserID(2).Name);
            Assert.Equal(Rows<UserOrgMap>().Single(m => m.UserId == 2).AddDate, orgs.GetJoinedOrgTime(org.ID, 2));
            // State 1 makes user 2 the one member counted as unapproved.
            orgs.SetState(2, org.ID, 1);
            Assert.Equal(1, orgs.GetUnapproveMembersCount(org.ID));

            orgs.DeleteMember(org.ID, 2);
            Assert.False(orgs.IsUserInOrg(2, org.ID));
        }

        [Fact]
        public void Org_MemberLists()
        {
            Org org = Create("Knights");
            // The last argument lines up with the lists below. Users 2 and 3 get 2, the same as
            // the creator's State, and are listed as members. User 4 gets 1 and appears only among
            // the unapproved.
            orgs.InsertUserOrgMap(2, org.ID, 2, 2);
            orgs.InsertUserOrgMap(3, org.ID, 1, 2);
            orgs.InsertUserOrgMap(4, org.ID, 1, 1);
            Add(new GameRole { userId = 2, ServerId = 1, OrgId = org.ID, RoleName = "Tank", Remark = "main" });

            // GetUserOrgMap returns users 2 and 3 but neither creator 1 nor the unapproved user 4.
            Assert.Equal(new[] { 2, 3 }, orgs.GetUserOrgMap(1, org.ID, 0, 10).Select(m => m.UserId));
            var users = orgs.GetUser(1, org.ID, 0, 10);
            // The role name and remark come from user 2's game role, and user 3 has no role, so
            // both are null.
            Assert.Equal(new[] { (2, "Tank", "main"), (3, null, null) }, users.Select(u => (u.ID, u.RoleName, u.Remark)));
            Assert.NotEqual(default, users[0].JoinOrgTime);
            Assert.Equal(new[] { 1, 2, 3 }, orgs.GetAllMembers(org.ID, 0, 10).Select(u => u.ID));
            Assert.Equal(3, orgs.GetMembersCount(org.ID));
            Assert.Equal(new[] { 4 }, orgs.GetUnapproveMembers(org.ID, 1, 0, 10).Select(u => u.ID));
            Assert.Equal(1, orgs.GetUnapproveMembersCount(org.ID));
            // Administrators are the creator, with role 3, and user 2, inserted with 2. User 3,
            // inserted with 1, is left out.
            Assert.Equal(new[] { 1, 2 }, orgs.GetAdministratorsByOrgID(org.ID).Select(m => m.UserId));
            Assert.Equal(new[] { 1, 2, 3 }, orgs.GetUserIDByOrgID(org.ID));
            // GetCreator and GetUsersInfo both return true names, not ids.
            Assert.Equal(("user1", "user2"), (orgs.GetCreator(org.ID), orgs.GetUsersInfo(2).TrueName));
        }

        [Fact]
        public void Org_Settings_ContactAndPermissions()
        {
            Org org = Create("Knights");
            Org other = Create("Lancers");

            // SetStatus is expected to write into Description, which the next setter then
            // replaces.
            orgs.SetStatus(org.ID, "busy");
            Assert.Equal("busy", orgs.GetOrgByOrgId(org.ID).Description);
            orgs.SetDesc(org.ID, "about");
            orgs.SetAnnouncements(org.ID, "raid at nine");
            orgs.SetLogo(org.ID, "logo.png");
            Org stored = orgs.GetOrgByOrgId(org.ID);
            Assert.Equal(("about", "raid at nine", "logo.png"), (stored.Description, stored.Announcements, stored.Logo));
            orgs.UpdateOrg_Rul_Description(org.ID, "new", "site");
            Assert.Equal(("new", "site"), (orgs.GetOrgByOrgId(org.ID).Description, orgs.GetOrgByOrgId(org.ID).Url));

            // A second SetContact overwrites the first, so one row remains and it holds the later
            // values.
            orgs.SetContact(org.ID, "1", "2", "a@b");
            orgs.SetContact(org.ID, "3", "4", "c@d");
            Assert.Single(Rows<OrgContact>());
            Assert.Equal(("3", "4", "c@d"), (orgs.GetOrgContact(org.ID).QQ, orgs.GetOrgContact(org.ID).YY, orgs.GetOrgContact(org.ID).Email));

            // The other org also gets a default row, so the result shows that GetOrgPdInfo returns
            // only the requested org's row.
            orgs.AddDefaultOrgPD(org.ID, 1, 1, 0);
            orgs.AddDefaultOrgPD(other.ID, 1, 1, 0);
            orgs.UpdateOrgPdInfo(org.ID, 1, 5);
            Assert.Equal(new[] { (org.ID, 5) }, orgs.GetOrgPdInfo(org.ID).Select(p => (p.OrgId, p.Access)));
        }

        [Fact]
        public void Org_GameAndServerLinks()
        {
            Add(new Game { ID = 2, Name = "Diablo" });
            Org added = Create("Knights");
            Org mapped = Create("Lancers");
            orgs.AddGame(added.ID, 1);
            orgs.InsertOrgGameMap(mapped.ID, 1, "Warcraft", Day(3, 1));
            orgs.InsertOrgServerMap(mapped.ID, "Lancers", 1, "North");

            Assert.True(orgs.IsOrgInGame(added.ID, 1));
            Assert.False(orgs.IsOrgInGame(added.ID, 2));
            orgs.AddGame(added.ID, 2);
            // With two games linked, either name is accepted, because the test does not rely on
            // which one GetGame picks.
            Assert.Contains(orgs.GetGame(added.ID), new[] { "Warcraft", "Diablo" });
            // An org with no game gives a null game, and an org with no server map gives a null
            // server.
            Assert.Equal((null, null), (orgs.GetGame(Create("Watch").ID), orgs.GetServer(added.ID)));
            Assert.Equal(new[] { "North" }, orgs.GetServersByOrgID(mapped.ID).Select(s => s.Name));
            orgs.UpdateOrgGameMap(mapped.ID, 2);
            orgs.UpdateOrgServerMap(mapped.ID, 2);
            Assert.Equal(("Diablo", "South"), (orgs.GetGame(mapped.ID), orgs.GetServer(mapped.ID)));
            // After the update the server map keeps the org name and carries the name of server 2.
            Assert.Equal(("Lancers", "South"), Rows<OrgServerMap>().Select(m => (m.OrgName, m.ServerName)).Single());
        }

        [Fact]
        public void Org_AUsersOrgs()
        {
            Org first = Create("Knights");
            Org second = Create("Lancers");
            Org others = Create("Watch", 2);
            // User 1 joins Watch with last argument 1, so Watch is missing from the joined lists
            // and count below but still appears in GetOrgs.
            orgs.InsertUserOrgMap(1, others.ID, 1, 1);

            // Load.None leaves the Org navigation unloaded, while Load.All fills it.
            Assert.All(orgs.GetJoinedOrgs(1, Load.None, 0, 10), m => Assert.Null(m.Org));
            Assert.Equal(new[] { "Knights", "Lancers" }, orgs.GetJoinedOrgs(1, Load.All, 0, 10).Select(m => m.Org.Name));
            Assert.Equal(new[] { "Lancers" }, orgs.GetJoinedOrgs(1, Load.All, 1, 10).Select(m => m.Org.Name));
            Assert.Equal(2, orgs.GetOrgsCountByUserId(1));
            Assert.Equal(orgs.GetOrgId(1), orgs.GetOrgByUserID(1).ID);
            Assert.Equal(new[] { first.ID, second.ID, others.ID }, orgs.GetOrgs(1).Select(m => m.OrgId));
            Assert.Equal(new[] { others.ID }, orgs.GetOrgsByOwner(2, 0, 10).Select(o => o.ID));
            Assert.Equal(2, orgs.GetOrgsCountByOwner(1));
        }

        [Fact]
        public void Org_SearchAndLists()
        {
            Org knights = Create("Knights", day: 1);
            Org northmen = Create("Northmen", day: 2);
            Org watch = Create("Night Watch", day: 3);
            orgs.InsertOrgServerMap(knights.ID, "Knights", 1, "North");
            orgs.InsertOrgServerMap(northmen.ID, "Northmen", 1, "North");
            orgs.InsertOrgServerMap(watch.ID, "Night Watch", 2, "South");
            orgs.InsertOrgGameMap(knights.ID, 1, "Warcraft", Day(3, 1));
            orgs.InsertUserOrgMap(2, knights.ID, 1, 2);

            // "igh" matches Knights and Night Watch. The day 3 org comes before the day 1 one, and
            // a page size of 1 keeps only that first result.
            Assert.Equal(new[] { watch.ID, knights.ID }, orgs.GetOrgsByName("igh", 0, 10).Select(o => o.ID));
            Assert.Equal(new[] { watch.ID }, orgs.GetOrgsByName("igh", 0, 1).Select(o => o.ID));
            Assert.Equal((2, 3, 3), (orgs.GetOrgsCountByName("igh"), orgs.GetOrgsCountByName(""), orgs.GetAllOrgsCount()));
            // The second argument limits the result, so 1 leaves just Knights, loaded with its
            // game map.
            Assert.Equal(new[] { knights.ID, northmen.ID }, orgs.GetOrgsByServerId(1, 10).Select(o => o.ID));
            Assert.Equal("Warcraft", orgs.GetOrgsByServerId(1, 1).Single().OrgGameMaps.Single().Game.Name);
            // "North" finds Northmen by its name and Knights through its server name, while
            // "Warcraft" finds only the org mapped to that game.
            Assert.Equal(new[] { northmen.ID, knights.ID }, orgs.GetOrgIDSByName("North"));
            Assert.Equal(new[] { knights.ID }, orgs.GetOrgIDSByName("Warcraft"));
            Assert.Equal(new[] { knights.ID, northmen.ID }, orgs.GetOrgIDSByServerID(1));
            Org listed = orgs.GetOrgList("Warcraft", 0, 10).Single();
            Assert.Equal(("Warcraft", "North"), (listed.OrgGameMaps.Single().GameName, listed.OrgServerMap.ServerName));
            Assert.Equal(new[] { northmen.ID }, orgs.GetOrgList(1, 1, 10).Select(o => o.ID));
        }

        [Fact]
        public void Org_Friendships()
        {
            Org a = Create("Knights");
            Org b = Create("Lancers");
            Org c = Create("Watch");
            // AddOrgFriendship is expected to count as approved at once, while the inserted row to
            // c starts unapproved.
            orgs.AddOrgFriendship(a.ID, b.ID);
            orgs.Insert(new OrgFriendship { OrgId = a.ID, OrgFriendId = c.ID, CreateDate = Day(3, 5) });

            Assert.True(orgs.Exist(a.ID, c.ID));
            // Like Exist in the user friendships, the check depends on direction.
            Assert.False(orgs.Exist(c.ID, a.ID));
            Assert.Equal((1, 1), (orgs.GetApproveOrgsCount(a.ID), orgs.GetUnapproveOrgsCount(a.ID)));
            Assert.Equal(new[] { b.ID }, orgs.GetFriendOrgs(a.ID, 0, 10).Select(o => o.ID));
            Assert.Equal(new[] { c.ID }, orgs.GetUnapproveOrgs(a.ID, 0, 10).Select(o => o.ID));

            // Approving a to c moves it from the unapproved to the approved count and makes a
            // appear among c's friend orgs. The create date set on insert is kept.
            orgs.ThroughOrgFriendship(a.ID, c.ID);
            Assert.Equal((2, 0), (orgs.GetApproveOrgsCount(a.ID), orgs.GetUnapproveOrgsCount(a.ID)));
            Assert.Equal(new[] { a.ID }, orgs.GetFriendOrgs(c.ID, 0, 10).Select(o => o.ID));
            Assert.Equal(Day(3, 5), orgs.GetCreateTime(a.ID, c.ID));
        }
    }
}
