/*
 * Maps the UserCustomTag table, a join row that pairs one user with one tag.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "UserCustomTag")]
    public class UserCustomTag
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int UserID { get; set; }
        [Column]
        public int TagID { get; set; }
        /// <summary>
        /// UserID resolves to User.ID and TagID to Tag.ID, so the row can load both ends.
        /// </summary>
        [Association(ThisKey = "UserID", OtherKey = "ID", IsForeignKey = true)]
        public User User { get; set; }
        [Association(ThisKey = "TagID", OtherKey = "ID", IsForeignKey = true)]
        public Tag Tag { get; set; }
    }
}
