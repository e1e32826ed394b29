/*
 * Maps the ServerNews table: a titled entry with content and an Access value, filed under a
 * ServerID and a tag given by TagType, TagID and TagName. cID is the value that
 * IServerNewsRepository's ByBlogID lookups take.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "ServerNews")]
    public class ServerNews
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int cID { get; set; }
        [Column]
        public int TagType { get; set; }
        [Column]
        public int TagID { get; set; }
        [Column]
        public string TagName { get; set; }
        [Column]
        public string Title { get; set; }
        [Column]
        public string Content { get; set; }
        [Column]
        public int Access { get; set; }
        [Column]
        public int ServerID { get; set; }
        [Column]
        public DateTime UpdateDate { get; set; }
    }
}
