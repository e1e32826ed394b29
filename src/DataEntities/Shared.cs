/*
 * Maps the Shared table: an entry with a Type, Title, Content and SharedDate. It names two users,
 * FirstUserId and FromUserId, with their names held as text, and records a SourceId.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Shared")]
    public class Shared
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int FirstUserId { get; set; }
        [Column]
        public string FirstUserName { get; set; }
        [Column]
        public int FromUserId { get; set; }
        [Column]
        public string FromUserName { get; set; }
        [Column]
        public int SourceId { get; set; }
        [Column]
        public int Type { get; set; }
        [Column]
        public string Title { get; set; }
        [Column]
        public string Content { get; set; }
        [Column]
        public DateTime SharedDate { get; set; }
    }
}
