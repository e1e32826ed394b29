/*
 * Maps the Tag table, which holds only a database-generated ID that UserCustomTag links to.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Tag")]
    public class Tag
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
    }
}
