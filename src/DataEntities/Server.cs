/*
 * Maps the Server table: a named server under one game.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Server")]
    public class Server
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public string Name { get; set; }
        [Column]
        public int GameId { get; set; }
        /// <summary>
        /// Resolves GameId to Game.ID. GameRole and OrgServerMap point here through their ServerId.
        /// </summary>
        [Association(ThisKey = "GameId", OtherKey = "ID", IsForeignKey = true)]
        public Game Game { get; set; }
    }
}
