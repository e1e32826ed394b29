/*
 * Maps the HzPy table: a database-generated ID, a string Key and an int Type.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "HzPy")]
    public class HzPy
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public string Key { get; set; }
        [Column]
        public int Type { get; set; }
    }
}
