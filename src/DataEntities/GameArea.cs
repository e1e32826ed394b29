/*
 * Maps the GameArea table: a generated ID and an int GameId, with no association declared.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "GameArea")]
    public class GameArea
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int GameId { get; set; }
    }
}
