/*
 * Maps Contact, keyed by a UserId that the caller sets rather than the database.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Contact")]
    public class Contact
    {
        [Column(IsPrimaryKey = true)]
        public int UserId { get; set; }
    }
}
