/*
 * Maps the Friendship table. Each row joins UserId to FriendId, records when it was created and
 * confirmed, says whether IsConfirmed is set, and carries a GroupId.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Friendship")]
    public class Friendship
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int UserId { get; set; }
        [Column]
        public int FriendId { get; set; }
        [Column]
        public DateTime CreateDate { get; set; }
        [Column]
        public DateTime ConfirmDate { get; set; }
        [Column]
        public bool IsConfirmed { get; set; }
        [Column]
        public int GroupId { get; set; }
        /// <summary>
        /// Both associations resolve to User.ID: User goes through UserId and FriendUser through
        /// FriendId.
        /// </summary>
        [Association(ThisKey = "UserId", OtherKey = "ID", IsForeignKey = true)]
        public User User { get; set; }
        [Association(ThisKey = "FriendId", OtherKey = "ID", IsForeignKey = true)]
        public User FriendUser { get; set; }
    }
}
