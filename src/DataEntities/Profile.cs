/*
 * Maps Profile, keyed by a caller-set UserId; User.Profile joins on it.
 */
using System.Data.Linq.Mapping;

namespace RenneDor.Dornevik.DataEntities
{
    [Table(Name = "Profile")]
    public class Profile
    {
        [Column(IsPrimaryKey = true)]
        public int UserId { get; set; }
    }
}
