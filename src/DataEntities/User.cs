/*
 * Maps the User table. ID and TrueName are its only columns, and GameRole, Profile and Contact are
 * reached through associations keyed on ID.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "User")]
    public class User
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public string TrueName { get; set; }
        [Association(ThisKey = "ID", OtherKey = "userId")]
        public List<GameRole> GameRole { get; set; }
        /// <summary>
        /// Profile and Contact are single objects because both tables use UserId as their primary
        /// key, so at most one row can match.
        /// </summary>
        [Association(ThisKey = "ID", OtherKey = "UserId")]
        public Profile Profile { get; set; }
        [Association(ThisKey = "ID", OtherKey = "UserId")]
        public Contact Contact { get; set; }
        // Not columns: OrgRepository.GetUser fills these from the member's org and game role rows.
        public DateTime JoinOrgTime { get; set; }
        public string RoleName { get; set; }
        public string Remark { get; set; }
    }
}
