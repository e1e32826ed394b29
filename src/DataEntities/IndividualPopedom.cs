/*
 * Maps the IndividualPopedom table: each row ties a UserId to one Category and its Access value.
 * IAuthRepository.GetAuth returns these rows.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "IndividualPopedom")]
    public class IndividualPopedom
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public int ID { get; set; }
        [Column]
        public int UserId { get; set; }
        [Column]
        public int Category { get; set; }
        [Column]
        public int Access { get; set; }
    }
}
