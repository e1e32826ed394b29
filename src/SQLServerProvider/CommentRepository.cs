using System;
using System.Collections.Generic;
using System.Linq;
using RenneDor.Dornevik.DataEntities;
using System.Data.Linq;
using RenneDor.Dornevik.BusinessObjects.Enumeration;
using RenneDor.Dornevik.DataProvider;
using RenneDor.Dornevik.Core.Repository;
namespace RenneDor.Dornevik.SQLServerProvider
{
  /// <summary>
  /// Each method opens and disposes its own RepositoryContext, so entities returned from one call
  /// are no longer tracked by any context.
  /// </summary>
  public class CommentRepository : ICommentRepository
  {
    /// <summary>
    ///  Save the comment
    /// </summary>
    /// <param name="comment"> comment to be save in the database </param>
    /// <returns>this will return 0 if the comment was not insert to database or else return comment id</returns>
    public int SaveComment(Comment comment)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        oRepositoryContext.GetTable<Comment>().InsertOnSubmit(comment);
        oRepositoryContext.SubmitChanges();
        // The ID is read after SubmitChanges, so it holds the value the database assigned on
        // insert.
        return comment.ID;
      }
    }

    /// <summary>
    ///  Get the comments from the database
    /// </summary>
    /// <param name="cid"> comment foriegn key id </param>
    /// <param name="cidType"> comment foriegn key type </param>
    /// <returns>this will return the comments in  form of list </returns>
    public List<Comment> GetComments(int cid,String cidType)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        // The list is built before the context is disposed at the end of the using block, so it
        // can be read after the call returns.
        return (from c in oRepositoryContext.GetTable<Comment>()
                where c.CId == cid && c.CIdType == cidType
                select c)
                .ToList();
      }
    }

    /// <summary>
    ///  Get the comments from the database
    /// </summary>
    /// <param name="cid"> comment foriegn key id </param>
    /// <param name="cidType"> comment foriegn key type </param>
    /// <returns>this will return the comments in  form of list </returns>
    public List<Comment> GetComments(int cid, CommentType cidType, int starIndex, int takeSize)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        // Skip and Take are translated into the SQL query, so only one page is loaded. With
        // starIndex 20 and takeSize 10 the rows at positions 20 to 29 are returned.
        var comments = (from c in oRepositoryContext.GetTable<Comment>()
                where c.CId == cid && c.CIdType == cidType.ToString()
                select c)
                .Skip(starIndex).Take(takeSize);
        return comments.ToList();
      }
    }
    /// <summary>
    /// Get the comments Count of the article depending on the Article and the comment type
    /// </summary>
    /// <param name="articleId"> id of the article </param>
    /// <param name="articleType"> article type (blog , mainsociety discussion</param>
    /// <returns> the count of the comments </returns>
    public int GetCommentsCount(int articleId, CommentType articleType)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        // Count runs as a SQL COUNT, so no rows are loaded into memory.
        return oRepositoryContext.GetTable<Comment>()
          .Count(p => p.CId == articleId && p.CIdType == articleType.ToString());
      }
    }
    /// <summary>
    /// Delete the comment 
    /// </summary>
    /// <param name="commentId"> comment id to be deleted </param>
    /// <returns> returns the false even if the comment id id incorrect or else return true </returns>
    public bool DeleteComment(int commentId)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        try
        {
          // Replies are deleted in a separate context and commit, so they stay deleted even if the
          // comment lookup below finds nothing or throws.
          DeleteReplyByCommentId(commentId);
          var comments = oRepositoryContext.GetTable<Comment>();
          // SingleOrDefault throws InvalidOperationException if more than one row has this id,
          // which the catch turns into false. No row returns null and false.
          var comment = comments.SingleOrDefault(p => p.ID == commentId);
          if (comment == null)
            return false;
          comments.DeleteOnSubmit(comment);
          oRepositoryContext.SubmitChanges();
          oRepositoryContext.Dispose();
          return true;
        }
        catch (InvalidOperationException)
        {
          oRepositoryContext.Dispose();
          return false;
        }
      }
    }
    /// <summary>
    /// Delete all the comment and reply of the article deleted
    /// </summary>
    /// <param name="articleId"> article id deleted </param>
    /// <param name="articleType"> article type deleted </param>
    /// <returns> return true if deleted else false </returns>
    public bool DeleteComment(int articleId, CommentType articleType)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        try
        {
          var comments = oRepositoryContext.GetTable<Comment>();
          // This query is deferred; it runs only when enumerated inside DeleteAllOnSubmit, so rows
          // are read after the replies are gone.
          var commentsToBeDeleted = comments.Where(p => p.CId == articleId && p.CIdType == articleType.ToString());
          // Replies are removed first, in their own context and submit, while the comment ids they
          // hang off can still be queried; once the comments are gone the reply query would find
          // none.
          DeleteReply(articleId, articleType);
          comments.DeleteAllOnSubmit(commentsToBeDeleted.AsEnumerable());
          oRepositoryContext.SubmitChanges();
          oRepositoryContext.Dispose();
          return true;
        }
        catch (InvalidOperationException)
        {
          oRepositoryContext.Dispose();
          return false;
        }
      }
    }
    /// <summary>
    /// Delete the replies of the comments
    /// </summary>
    /// <param name="commentId">id of the comment </param>
    /// <returns> return true if deleted else false</returns>
    public bool DeleteReplyByCommentId(int commentId)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        try
        {
          var comments = oRepositoryContext.GetTable<Comment>();
          // A reply row stores the id of its parent comment in CId and the text of
          // CommentType.reply in CIdType, which is how it is told apart from a comment on an
          // article with the same numeric id.
          var commentsToBeDeleted = comments.Where(p => p.CId == commentId && p.CIdType == CommentType.reply.ToString());
          comments.DeleteAllOnSubmit(commentsToBeDeleted.AsEnumerable());
          oRepositoryContext.SubmitChanges();
          oRepositoryContext.Dispose();
          return true;
        }
        catch (InvalidOperationException)
        {
          oRepositoryContext.Dispose();
          return false;
        }
      }
    }

    /// <summary>
    /// Delete the reply 
    /// </summary>
    /// <param name="replyId"> reply id to be deleted </param>
    /// <returns> returns the false even if the reply id id incorrect or else return true </returns>
    public bool DeleteReply(int replyId)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        try
        {
          var comments = oRepositoryContext.GetTable<Comment>();
          var comment = comments.SingleOrDefault(p => p.ID == replyId);
          if (comment == null)
            return false;
          comments.DeleteOnSubmit(comment);
          oRepositoryContext.SubmitChanges();
          oRepositoryContext.Dispose();
          return true;
        }
        catch (InvalidOperationException)
        {
          oRepositoryContext.Dispose();
          return false;
        }
      }
    }

    /// <summary>
    /// Delete all the replies of the comments of the article deleted
    /// </summary>
    /// <param name="articleId"> article id deleted </param>
    /// <param name="articleType"> article type deleted </param>
    /// <returns> return true if deleted else false </returns>
    public bool DeleteReply(int articleId, CommentType articleType)
    {
      using (RepositoryContext oRepositoryContext = new RepositoryContext())
      {
        try
        {
          var comments = oRepositoryContext.GetTable<Comment>();
          List<int> commentIds = comments.Where(p => p.CId == articleId && p.CIdType == articleType.ToString())
                                        .Select(p => p.ID)
                                        .ToList();
          // The reply lookup matches CId against the ids loaded above, so it finds only replies
          // one level under the article's comments. An empty id list matches no rows.
          var repliesToBeDeleted = comments.Where(p => commentIds.Contains(p.CId) && p.CIdType == CommentType.reply.ToString());
          comments.DeleteAllOnSubmit(repliesToBeDeleted.AsEnumerable());
          oRepositoryContext.SubmitChanges();
          return true;
        }
        catch (InvalidOperationException)
        {
          return false;
        }
      }
    }
  }
}
