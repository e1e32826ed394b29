/*
 * Maps the FriendGroup table: a database-generated ID with a GroupName string.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "FriendGroup")]
    public class FriendGroup
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public string GroupName { get; set; }
    }
}
