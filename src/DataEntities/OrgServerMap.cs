/*
 * Maps the OrgServerMap table, which ties an org to a server and keeps both names as text next to
 * their ids.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "OrgServerMap")]
    public class OrgServerMap
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int OrgId { get; set; }
        [Column]
        public string OrgName { get; set; }
        [Column]
        public int ServerId { get; set; }
        [Column]
        public string ServerName { get; set; }
        /// <summary>
        /// Resolves ServerId to Server.ID; Org.OrgServerMap reaches this row through OrgId.
        /// </summary>
        [Association(ThisKey = "ServerId", OtherKey = "ID", IsForeignKey = true)]
        public Server Server { get; set; }
    }
}
