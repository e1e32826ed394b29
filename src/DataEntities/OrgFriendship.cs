/*
 * Maps the OrgFriendship table: a link from OrgId to OrgFriendId, with created and confirmed dates
 * and an IsConfirmed flag. Unlike Friendship, it declares no associations.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "OrgFriendship")]
    public class OrgFriendship
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int OrgId { get; set; }
        [Column]
        public int OrgFriendId { get; set; }
        [Column]
        public DateTime CreateDate { get; set; }
        [Column]
        public DateTime ConfirmDate { get; set; }
        [Column]
        public bool IsConfirmed { get; set; }
    }
}
