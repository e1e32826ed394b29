/*
 * Loads all game areas of one game through a RepositoryContext that is opened and disposed within
 * the single method.
 */
using System.Linq;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.DataEntities;
using RenneDor.Dornevik.BusinessObjects;

namespace RenneDor.Dornevik.SQLServerProvider
{
	/// <summary>
	/// Provides data access methods for game areas.
	/// </summary>
    public class GameAreaRepository : IGameAreaRepository
    {
        public List<GameArea> GetGameAreaByGameId(int gameId)
        {
            using (RepositoryContext context = new RepositoryContext())
            {
                // ToList runs the query while the context is still open; a gameId with no rows
                // gives an empty list.
                List<GameArea> gameAreaList = context.GetTable<GameArea>().Where(a => a.GameId == gameId).ToList();

                return gameAreaList;
            }
        }
    }
}
