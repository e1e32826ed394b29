/*
 * Declares saving, listing, counting and deleting Comment rows. One GetComments overload takes the
 * type as a string, while the other members take CommentType. SaveComment returns an int and the
 * delete members return a bool.
 */
using System;
using System.Collections.Generic;
using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.DataEntities;

namespace RenneDor.Dornevik.DataProvider
{
    public interface ICommentRepository
    {
        int SaveComment(Comment comment);
        List<Comment> GetComments(int cid,String cidType);
        List<Comment> GetComments(int cid, CommentType cidType, int starIndex, int takeSize);
        int GetCommentsCount(int articleId, CommentType articleType);
        bool DeleteComment(int commentId);
        bool DeleteComment(int articleId, CommentType articleType);
        bool DeleteReplyByCommentId(int commentId);
        bool DeleteReply(int replyId);
        bool DeleteReply(int articleId, CommentType articleType);
    }
}
