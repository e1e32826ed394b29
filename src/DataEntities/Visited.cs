/*
 * Maps the Visited table: UserId and VisitedUserID with a VisitedTime. Here CIdType is an int,
 * unlike the string CIdType in Comment.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Visited")]
    public class Visited
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int UserId { get; set; }
        [Column]
        public int VisitedUserID { get; set; }
        [Column]
        public int CIdType { get; set; }
        [Column]
        public DateTime VisitedTime { get; set; }
    }
}
