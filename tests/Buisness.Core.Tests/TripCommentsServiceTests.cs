/*
 * Tests the trip comments service: traveller comments and operator replies, with one reply per
 * operator per comment. It also covers paged reading by trip, an operator's view of comments on
 * their trip, and admin spam marking and rewrites. Fixed ids such as trip 1 and comments 1 and 2
 * follow insertion order in the fresh database.
 */
using Buisness.Core.DbContext;
using Buisness.Core.TripComments;
using DataEntites.Model.Comments;
using System;
using Xunit;
using CommentRow = DataEntites.Model.Comments.TripComments;

namespace BuisnessCore.Tests
{
    public class TripCommentsServiceTests : OtherTest
    {
        /// <summary>
        /// Inserts a comment row directly, without going through the service, so a test can set
        /// IsDeleted.
        /// </summary>
        private static long Comment(long userId, long tripId, string text, bool deleted = false) =>
            Add(new TripComment { UId = userId, TId = tripId, Comments = text, IsDeleted = deleted, CreatedDate = DateTime.Now }).Id;

        [Fact]
        public void Comments_and_one_reply_per_user_are_posted_and_read()
        {
            var fjord = Trip("Fjord", 100);
            var s = new TripCommentsService();
            // Trip 1 is Fjord; Coast is created inline as trip 2 and gets Ben's third comment.
            Each(true, "Comments save successufuly posted", s.AddComment(anna.Id, new TravlerComments { TId = 1, Comment = "Lovely views" }), s.AddComment(ben.Id, new TravlerComments { TId = 1, Comment = "Too windy" }),
                s.AddComment(ben.Id, new TravlerComments { TId = Trip("Coast", 100).Id, Comment = "Other trip" }), s.AddReply(olga.Id, new TripReplyComments { CommentId = 1, ReplyComments = "Thanks" }),
                s.AddReply(olga.Id, new TripReplyComments { CommentId = 2, ReplyComments = "Wear a jacket" }));
            // Olga replying a second time to comment 1 is refused, while Otto can still reply to
            // the same comment.
            AssertResult(s.AddReply(olga.Id, new TripReplyComments { CommentId = 1, ReplyComments = "Again" }), false, "You already replyed to this comment");
            AssertResult(s.AddReply(otto.Id, new TripReplyComments { CommentId = 1, ReplyComments = "Me too" }), true, "Comments save successufuly posted");
            // Adds a deleted comment on Fjord that the listing must skip.
            Comment(ben.Id, 1, "Removed", deleted: true);
            Func<object, string> show = r => Show<CommentRow>(r, x => $"{x.CommentId} {x.TripId} {x.TravlerId} {x.TravlerName} {x.TravlerComment} {x.OperatorComments} {x.OperatorReplyDateTime.HasValue}");
            var page = s.GetTripCommentsByTripId(fjord.Id, 1, 1);
            AssertResult(page, true, "Comments Found");
            // Page 1 of size 1 shows comment 2 with olga's reply and a set reply time. The paging
            // part "1,1,2" counts only the two live comments on Fjord.
            Assert.Equal($"2 1 {ben.Id} Ben Traveller Too windy Wear a jacket True 1,1,2", show(page) + " " + Paging(page));
            Assert.Equal($"1 1 {anna.Id} Anna Traveller Lovely views Thanks True", show(s.GetTripCommentsByTripId(fjord.Id, 2, 1)));
            // Trip 3 does not exist here, so nothing is found.
            AssertResult(s.GetTripCommentsByTripId(3, 1, 10), false, "No Comments Found");
            // Olga owns Fjord and sees comments 2 and 1 in that order; Otto, who does not own it,
            // gets nothing.
            var mine = s.GetTripCommentsByTripIdAndOpId(olga.Id, fjord.Id);
            AssertResult(mine, true, "Comments Founds");
            Assert.Equal("2,1", Show<CommentRow>(mine, x => x.CommentId));
            AssertResult(s.GetTripCommentsByTripIdAndOpId(otto.Id, fjord.Id), false, "Comments Not Founds");
        }

        [Fact]
        public void Admin_marks_spam_and_rewrites_comments()
        {
            var fjord = Trip("Fjord", 100);
            Comment(anna.Id, fjord.Id, "Cheap watches");
            Comment(ben.Id, fjord.Id, "Grate trip");
            var s = new TripCommentsService();
            // Marks comment 1 as spam with a review note; comment 2 then gets new text.
            AssertResult(s.UpdateCommentIsSpam(new CommentRow { CommentId = 1, IsSpam = true, ReviewComments = "Advert" }), true, "Comment Status Updated");
            AssertResult(s.UpdateTripComments(new CommentRow { CommentId = 2, TravlerComment = "Great trip" }), true, "Comments Modified");
            AssertResult(s.UpdateCommentIsSpam(new CommentRow { CommentId = 9 }), false, "Comment not found");
            // The spam update sets the review text but leaves IsAdminReviwed False, while the
            // rewrite sets it True and leaves the review text empty.
            Assert.Equal("Cheap watches True Advert False,Great trip False  True", Rows<TripComment>(x => $"{x.Comments} {x.IsSpam} {x.ReviewComments} {x.IsAdminReviwed}"));
        }
    }
}
