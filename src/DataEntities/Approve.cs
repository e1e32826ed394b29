/*
 * LINQ to SQL mapping of the Approve table: a row sent from one user to another, with a type, a
 * date, two flags and an operate code.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Approve")]
    public class Approve
    {
        /// <summary>
        /// The database sets this when the row is submitted, so leave it unset on insert.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int FromUserID { get; set; }
        [Column]
        public int ToUserID { get; set; }
        [Column]
        public int Type { get; set; }
        [Column]
        public DateTime SentDate { get; set; }
        [Column]
        public bool IsNew { get; set; }
        [Column]
        public bool IsDeleted { get; set; }
        [Column]
        public int Operate { get; set; }
        /// <summary>
        /// Both links resolve against User.ID, one through FromUserID and the other through
        /// ToUserID.
        /// </summary>
        [Association(ThisKey = "FromUserID", OtherKey = "ID", IsForeignKey = true)]
        public User FromUser { get; set; }
        [Association(ThisKey = "ToUserID", OtherKey = "ID", IsForeignKey = true)]
        public User ToUser { get; set; }
    }
}
