/*
 * Maps the Org table: name, creator id, url, description, creation date, rank, announcements and
 * logo. It also declares two associations, both keyed on the org's ID.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Org")]
    public class Org
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public string Name { get; set; }
        [Column]
        public int Creator { get; set; }
        [Column]
        public string Url { get; set; }
        [Column]
        public string Description { get; set; }
        [Column]
        public DateTime CreateDate { get; set; }
        [Column]
        public int Rank { get; set; }
        [Column]
        public string Announcements { get; set; }
        [Column]
        public string Logo { get; set; }
        /// <summary>
        /// A one-to-many link that holds every OrgGameMap whose OrgId equals this ID.
        /// </summary>
        [Association(ThisKey = "ID", OtherKey = "OrgId")]
        public List<OrgGameMap> OrgGameMaps { get; set; }
        /// <summary>
        /// Unlike OrgGameMaps, this is typed as a single OrgServerMap rather than a list, matched
        /// by the same OrgId.
        /// </summary>
        [Association(ThisKey = "ID", OtherKey = "OrgId")]
        public OrgServerMap OrgServerMap { get; set; }
    }
}
