/*
 * Maps the Comment table: a database-generated ID, an int CId and a string CIdType.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Comment")]
    public class Comment
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int CId { get; set; }
        [Column]
        public string CIdType { get; set; }
    }
}
