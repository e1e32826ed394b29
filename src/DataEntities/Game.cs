/*
 * Maps the Game table; Server and OrgGameMap link to its ID through their GameId.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Game")]
    public class Game
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public string Name { get; set; }
    }
}
