/*
 * Declares storage for links between users and tags: listing a user's links, and adding,
 * retargeting and deleting them.
 */
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IUserCustomTagRepository
    {
        List<UserCustomTag> GetUserCustomTag(int userId);
        void AddShip(int userId, int tagId);
        bool DelShip(int userId, int shipId);
        void UpdateShip(int userTagRelationId, int newTagId);
        void DelShip(int userTagRelationId);
    }
}
