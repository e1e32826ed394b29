/*
 * Maps the OrgGameMap table, which ties an org to a game and also keeps the GameName as text
 * beside the GameId key.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "OrgGameMap")]
    public class OrgGameMap
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int OrgId { get; set; }
        [Column]
        public int GameId { get; set; }
        [Column]
        public string GameName { get; set; }
        [Column]
        public DateTime DateTime { get; set; }
        /// <summary>
        /// Resolves GameId to Game.ID; Org.OrgGameMaps reaches these rows through OrgId.
        /// </summary>
        [Association(ThisKey = "GameId", OtherKey = "ID", IsForeignKey = true)]
        public Game Game { get; set; }
    }
}
