/*
 * Declares the data operations on Approve rows. It covers paged queries by recipient id, counts of
 * all rows and of new rows, and single-row changes to the new flag, the operate value and
 * deletion.
 */
using System.Collections.Generic;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface IApproveRepository
    {
        void UpdateIsNew(int userId);
        /// <summary>
        /// Paging arguments differ by member: this one takes a page size and page count,
        /// FriendMessages takes a start index, and GetJoinMessage takes a current count.
        /// </summary>
        List<Approve> GetApprovesByToId(int toId, int pageSize, int pageCount);
        int GetApproveCountByToId(int toId);
        int GetNewApproveCountByToId(int toId);
        List<Approve> FriendMessages(int toUserId, int starIndex, int CountSize);
        List<Approve> GetJoinMessage(int toUserId, int currentCount, int CountSize);
        int MessagesCount(int toUserId);
        int NewMessageCount(int toUserId);
        Approve GetToMessage(int id);
        List<Approve> GetMessagesByType(int userID, int messageType);
        void ChangeStatus(int msgID, bool isNew);
        void Delete(int msgID);
        void Insert(Approve message);
        bool Exist(int fromUserId, int toUserId, int type);
        void UpdateOperate(int msgId, int operate);
        Approve GetMessagesInfo(int userid);
    }
}
