/*
 * Declares adding a BlogTypeMap row from its four values, and deleting rows by blog id.
 */
using System;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IBlogTypeRepository
    {
        void Add(int blogId, int CId, int cType, DateTime updateTime);
        void Delete(int blogId);
    }
}
