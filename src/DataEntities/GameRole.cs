/*
 * Maps the GameRole table: a role name tied to a user, game, server and org, with a remark. Server
 * is loaded through ServerId.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "GameRole")]
    public class GameRole
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        /// <summary>
        /// User.GameRole joins on this exact lower-case name, so rename both together.
        /// </summary>
        [Column]
        public int userId { get; set; }
        [Column]
        public int GameId { get; set; }
        [Column]
        public string RoleName { get; set; }
        [Column]
        public int ServerId { get; set; }
        [Column]
        public int OrgId { get; set; }
        [Column]
        public string Remark { get; set; }
        [Association(ThisKey = "ServerId", OtherKey = "ID", IsForeignKey = true)]
        public Server Server { get; set; }
    }
}
