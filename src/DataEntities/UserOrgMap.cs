/*
 * Maps the UserOrgMap table: a row linking UserId to OrgId, with a RoleId, a State and the
 * AddDate.
 */
using System;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "UserOrgMap")]
    public class UserOrgMap
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int UserId { get; set; }
        [Column]
        public int OrgId { get; set; }
        [Column]
        public int RoleId { get; set; }
        [Column]
        public int State { get; set; }
        [Column]
        public DateTime AddDate { get; set; }
        /// <summary>
        /// Loads the Org through OrgId. IOrgRepository members such as GetJoinedOrgs and GetOrgs
        /// return these rows.
        /// </summary>
        [Association(ThisKey = "OrgId", OtherKey = "ID", IsForeignKey = true)]
        public Org Org { get; set; }
    }
}
