/*
 * Maps the Blog table: a post's title and content, its author's UserId, an Access value, update
 * and publish dates, a source link, a read count and a blog type. All are plain columns, with no
 * associations declared.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Blog")]
    public class Blog
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public string Title { get; set; }
        [Column]
        public string Content { get; set; }
        [Column]
        public DateTime UpdateDate { get; set; }
        [Column]
        public int UserId { get; set; }
        [Column]
        public int Access { get; set; }
        [Column]
        public DateTime PublishDate { get; set; }
        [Column]
        public string SourceLink { get; set; }
        [Column]
        public int ReadCount { get; set; }
        [Column]
        public int BlogType { get; set; }
    }
}
