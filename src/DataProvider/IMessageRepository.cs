/*
 * Declares Message operations. The type is a nullable int in the list and count members, and
 * delete and state changes take arrays of ids.
 */
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IMessageRepository
    {
        void AddMessage(Message message);
        List<Message> GetMessage(int userId, int? type, int startIndex, int takeCount);
        bool DeleteMessage(int[] messageIds);
        void ChangeMessageState(int[] messageIds);
        int GetMessageCount(int userId, int? type);
        int GetNewMessageCount(int userId, int? type);
    }
}
