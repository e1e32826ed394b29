using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.Core.Repository;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.SQLServerProvider
{
    /// <summary>
    /// Stores names as search keys. No served package turns Chinese characters into pinyin, so no
    /// pinyin is computed: the key is stored as given, with its type.
    /// </summary>
    public class HzPyRepository : RepositoryBase
    {
        public void AddKey(string key, KeyType type)
        {
            InsertEntity(new HzPy { Key = key, Type = (int)type });
        }
    }
}
