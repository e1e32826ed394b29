/*
 * Maps the Feed table: a generated ID, the owning UserId, the sender's FromUserId with the
 * sender's name kept as text in FromUserTrueName, plus CId, Type, Category, Content and
 * CreateDate.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Feed")]
    public class Feed
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int UserId { get; set; }
        [Column]
        public int FromUserId { get; set; }
        [Column]
        public int CId { get; set; }
        [Column]
        public string FromUserTrueName { get; set; }
        [Column]
        public int Type { get; set; }
        [Column]
        public int Category { get; set; }
        [Column]
        public string Content { get; set; }
        [Column]
        public DateTime CreateDate { get; set; }
    }
}
