using System.Web.Security;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public partial interface IFeedRepository
    {
    }

}
