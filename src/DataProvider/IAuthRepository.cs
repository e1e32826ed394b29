/*
 * Declares reads and writes of per-user permission rows. UpdateAuth returns a bool, and
 * GetAccessPopedom takes the category as AuthCategory rather than int.
 */
using System.Collections.Generic;
using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IAuthRepository
    {
        List<IndividualPopedom> GetAuth(int userid);
        void AddAuth(int userid, int category, int access);
        bool UpdateAuth(int userid, int Category, int Access);
        int GetAccessPopedom(AuthCategory pdCategory, int userID);
    }
}
