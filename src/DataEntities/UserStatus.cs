/*
 * Maps the UserStatus table: a generated ID, the UserId and an UpdateTime. IMoodRepository pages,
 * fetches and deletes these rows.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "UserStatus")]
    public class UserStatus
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int UserId { get; set; }
        [Column]
        public DateTime UpdateTime { get; set; }
    }
}
