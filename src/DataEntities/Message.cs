/*
 * Maps the Message table: a row addressed to ToId, with an int Type, a SendDate and an IsNew flag.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Message")]
    public class Message
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int ToId { get; set; }
        [Column]
        public int Type { get; set; }
        [Column]
        public DateTime SendDate { get; set; }
        [Column]
        public bool IsNew { get; set; }
    }
}
