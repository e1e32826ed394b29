/*
 * Declares one lookup: the GameArea rows for a given game id.
 */
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IGameAreaRepository
    {
        List<GameArea> GetGameAreaByGameId(int gameId);
    }
}
