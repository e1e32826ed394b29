/*
 * Maps the BlogTypeMap table, which pairs a BlogID with a CID and a CType and records an
 * UpdateTime; the database assigns the ID.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "BlogTypeMap")]
    public class BlogTypeMap
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int BlogID { get; set; }
        [Column]
        public int CID { get; set; }
        [Column]
        public int CType { get; set; }
        [Column]
        public DateTime UpdateTime { get; set; }
    }
}
