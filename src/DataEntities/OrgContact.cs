/*
 * Maps the OrgContact table: the QQ, YY and Email strings for the org named by OrgId.
 * IOrgRepository.GetOrgContact and SetContact return it.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "OrgContact")]
    public class OrgContact
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int OrgId { get; set; }
        [Column]
        public string QQ { get; set; }
        [Column]
        public string YY { get; set; }
        [Column]
        public string Email { get; set; }
    }
}
