/*
 * Exercises the custom trip service against the database. The constructor creates two travellers,
 * two operators and two places. The helpers insert requests, offers, participants and orders
 * directly through SelriRixEntities, and each test then calls one service method and checks both
 * its reply and the rows it left behind. Replies are read by reflection through Prop, Items and
 * Reply, so anonymous Data objects can be inspected by property path. Calls that save uploaded
 * files run inside WebHost.Instance.Run, which takes its input as a string and returns a string,
 * and the written files are then read back under WebHost.Folder.
 */
using Buisness.Core.CustomTrip;
using Buisness.Core.DbContext;
using DataEntites.Model.CustomTrip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace BuisnessCore.Tests
{
    public class CustomTripServiceTests : ServiceTest
    {
        /// <summary>
        /// The two travellers own requests; otherTraveller mostly serves as the non-owner in the
        /// authorization checks. The two operators make offers and receive private requests.
        /// </summary>
        private readonly User traveller, otherTraveller, olga, otto;
        /// <summary>
        /// These are the two ends of every seeded request and DTO. Each place's Id and its
        /// province's CountryId fill FromPlace, FromCountry, ToPlace and ToCountry.
        /// </summary>
        private readonly VisitPlace from, to;
        /// <summary>
        /// This instance is shared by calls that write no files. Tests that upload build their own
        /// instance inside the hosted run.
        /// </summary>
        private readonly ICustomTripService service;

        public CustomTripServiceTests()
        {
            traveller = TestData.User(TestData.Traveller, "Tina Traveller");
            otherTraveller = TestData.User(TestData.Traveller, "Tom Traveller");
            olga = TestData.User(TestData.Operator, "Olga Operator");
            otto = TestData.User(TestData.Operator, "Otto Operator");
            from = TestData.Place("Lima");
            to = TestData.Place("Cusco");
            service = new CustomTripService();
        }

        /// <summary>
        /// Walks a dot-separated property path by reflection; for example, "Data.TotalCount" reads
        /// result.Data and then its TotalCount. A null at any step, or a name with no public
        /// property, turns the rest of the walk into null instead of throwing.
        /// </summary>
        private static object Prop(object value, string path)
        {
            foreach (var name in path.Split('.'))
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            return value;
        }

        /// <summary>
        /// Going through the non-generic IEnumerable lets this work for any element type. If the
        /// path yields null, Cast throws ArgumentNullException.
        /// </summary>
        private static List<object> Items(object value, string path) => ((IEnumerable)Prop(value, path)).Cast<object>().ToList();

        /// <summary>
        /// Flattens a reply into "IsSuccess|Message|Data.&lt;data&gt;" so it can leave the hosted
        /// run as text. A failure with no Data ends in an empty field after the last bar, which is
        /// why the expected failure strings end in "|".
        /// </summary>
        private static string Reply(object result, string data) =>
            Get<bool>(result, "IsSuccess") + "|" + Get<string>(result, "Message") + "|" + Prop(result, "Data." + data);

        /// <summary>
        /// Builds an otherwise valid request DTO. Its dates are 30 and 35 days out, Duration is 5,
        /// the guests are 2 and the budget runs from 1000 to 2000. The attachment list starts
        /// empty, so callers either add files or get the no-attachments failure.
        /// </summary>
        private static CustomTripDTO Trip(string title, string ids)
        {
            // The ids must come in PlaceIds order (from place, from country, to place, to
            // country). Fewer than four parts makes id[3] throw, and a non-numeric part makes
            // int.Parse throw.
            var id = ids.Split(',').Select(int.Parse).ToArray();
            return new CustomTripDTO
            {
                Title = title, Name = "Tina", Email = "tina@mail.example", Phone = "555-1", FromPlace = id[0], FromCountry = id[1],
                ToPlace = id[2], ToCountry = id[3], StartDate = DateTime.Today.AddDays(30), EndDate = DateTime.Today.AddDays(35),
                Duration = 5, NumberOfGuest = 2, MinBudget = 1000, MaxBudget = 2000, CustomTripReqAttachments = new List<CustomTripReqAttachmentDTO>()
            };
        }

        /// <summary>
        /// Produces the four comma-separated ids in the order that Trip expects.
        /// </summary>
        private string PlaceIds => $"{from.Id},{from.City.Province.CountryId},{to.Id},{to.City.Province.CountryId}";

        /// <summary>
        /// Each posted file holds exactly two bytes (7 and the name's length), so saved copies can
        /// be checked by a length of 2. Every file is sent as application/pdf, so the tests vary
        /// only the file name.
        /// </summary>
        private static List<CustomTripOfferAttachmentDTO> Files(params string[] names) =>
            names.Select(n => new CustomTripOfferAttachmentDTO { AttachmentFile = WebHost.PostedFile(n, "application/pdf", new byte[] { 7, (byte)n.Length }) }).ToList();

        /// <summary>
        /// Inserts a request row directly, bypassing the service, with dates 20 and 24 days out, 3
        /// guests and a budget of 500 to 900. hoursAgo backdates CreatedAt, so seeded rows have a
        /// known creation order in which a smaller hoursAgo means newer.
        /// </summary>
        private CustomTripRequest Request(string title, long createdBy, string status = "Pending", bool? broadcast = true, long? operatorId = null, int hoursAgo = 1, bool deleted = false)
        {
            using (var db = new SelriRixEntities())
            {
                var request = db.CustomTripRequests.Add(new CustomTripRequest
                {
                    Title = title, FromPlace = from.Id, FromCountry = from.City.Province.CountryId, ToPlace = to.Id, ToCountry = to.City.Province.CountryId,
                    StartDate = DateTime.Today.AddDays(20), EndDate = DateTime.Today.AddDays(24), Duration = 4, NumberOfGuest = 3, MinBudget = 500, MaxBudget = 900,
                    IsBroadCast = broadcast, CreatedBy = createdBy, OperatorId = operatorId, ReqStatus = status, Name = "Tina", Phone = "555-1", Email = "tina@mail.example",
                    CreatedAt = DateTime.Now.AddHours(-hoursAgo), UpdatedAt = DateTime.Now, IsDeleted = deleted
                });
                // SaveChanges fills the generated ReferenceId, which callers read after the
                // context is disposed.
                db.SaveChanges();
                return request;
            }
        }

        /// <summary>
        /// Adds one offer by an operator on a request. TravellerStatus is set to "Submitted" and
        /// OperatorStatus defaults to "Pending", with a Note built from the price.
        /// </summary>
        private CustomTripOffer Offer(long reqId, long operatorId, double price, int hoursAgo = 1, string operatorStatus = "Pending")
        {
            using (var db = new SelriRixEntities())
            {
                // Reuses the operator's existing participant row for this request, so repeated
                // calls build one negotiation thread per operator. A newly created participant
                // takes the CreatedAt of its first offer.
                var participant = db.CustomTripOfferParticipends.FirstOrDefault(p => p.ReqId == reqId && p.OperatorId == operatorId)
                    ?? db.CustomTripOfferParticipends.Add(new CustomTripOfferParticipend { ReqId = reqId, OperatorId = operatorId, CreatedAt = DateTime.Now.AddHours(-hoursAgo), Status = "Pending" });
                var offer = db.CustomTripOffers.Add(new CustomTripOffer
                {
                    CustomTripOfferParticipend = participant, OfferPrice = price, Note = "Offer " + price, CreatedAt = DateTime.Now.AddHours(-hoursAgo),
                    TravellerStatus = "Submitted", OperatorStatus = operatorStatus
                });
                db.SaveChanges();
                return offer;
            }
        }

        /// <summary>
        /// Builds the full chain behind an order: an Accepted request owned by traveller, an offer
        /// from op, and an order pointing at both. The amount serves as both the offer price and
        /// AcceptedAmount, while hoursAgo backdates only the order.
        /// </summary>
        private CustomTripOrder Order(string title, User op, double amount, string status, int hoursAgo)
        {
            var offer = Offer(Request(title, traveller.Id, "Accepted").ReferenceId, op.Id, amount);
            using (var db = new SelriRixEntities())
            {
                // The participant is loaded again in this context because the context used by
                // Offer is already disposed. Its ReqId and ParticipentId fill the order.
                var p = db.CustomTripOfferParticipends.Find(offer.ParticipentId);
                var order = db.CustomTripOrders.Add(new CustomTripOrder
                {
                    ReqId = p.ReqId, ParticipentId = p.ParticipentId, AcceptedOfferId = offer.OfferId, AcceptedAmount = amount, OrderStatus = status, PaymentStatus = "Pending",
                    CreatedAt = DateTime.Now.AddHours(-hoursAgo), UpdatedAt = DateTime.Now, OrderBy = traveller.Id, OrderTo = op.Id
                });
                db.SaveChanges();
                return order;
            }
        }

        /// <summary>
        /// Seeds five requests aged 5h down to 1h: an open broadcast, one private to each operator
        /// (the otto one owned by otherTraveller), one already Accepted, and one soft-deleted. The
        /// listing tests below rely on both this mix and this age order.
        /// </summary>
        private void SeedRequests()
        {
            Request("Broadcast", traveller.Id, hoursAgo: 5);
            Request("For Olga", traveller.Id, broadcast: false, operatorId: olga.Id, hoursAgo: 4);
            Request("For Otto", otherTraveller.Id, broadcast: false, operatorId: otto.Id, hoursAgo: 3);
            Request("Taken", traveller.Id, "Accepted", operatorId: olga.Id, hoursAgo: 2);
            Request("Deleted", traveller.Id, hoursAgo: 1, deleted: true);
        }

        /// <summary>
        /// Reads Title from each Data item, so assertions check both which requests are included
        /// and their order.
        /// </summary>
        private static string[] Titles(object result) => Items(result, "Data").Select(x => (string)Prop(x, "Title")).ToArray();

        [Fact]
        public void CreateCustomTripRequest_saves_the_request_and_its_uploads_under_the_web_folder()
        {
            // This runs in the hosted run because saved uploads land under WebHost.Folder. The
            // input is "userId|PlaceIds": split [0] is the creator and split [1] goes to Trip.
            var reply = WebHost.Instance.Run(DataDirectory, input =>
            {
                var trip = Trip("Inca Trail", input.Split('|')[1]);
                trip.CustomTripReqAttachments.Add(new CustomTripReqAttachmentDTO { AttachmentFile = WebHost.PostedFile("passport.jpg", "image/jpeg", new byte[] { 1, 2, 3 }) });
                trip.CustomTripReqAttachments.Add(new CustomTripReqAttachmentDTO { AttachmentFile = WebHost.PostedFile("plan.pdf", "application/pdf", new byte[] { 4, 5 }) });
                // The second request carries a .aspx attachment that is expected to be refused.
                // The Single call below then shows that no row remains for it.
                var script = Trip("Script", input.Split('|')[1]);
                script.CustomTripReqAttachments.Add(new CustomTripReqAttachmentDTO { AttachmentFile = WebHost.PostedFile("photo.png", "image/png", new byte[] { 6 }) });
                script.CustomTripReqAttachments.Add(new CustomTripReqAttachmentDTO { AttachmentFile = WebHost.PostedFile("run.aspx", "text/plain", new byte[] { 7 }) });
                var service = new CustomTripService();
                return Reply(service.CreateCustomTripRequest(trip, long.Parse(input.Split('|')[0])).Result, "referenceId") + "\n" +
                    Reply(service.CreateCustomTripRequest(script, long.Parse(input.Split('|')[0])).Result, "referenceId");
            }, traveller.Id + "|" + PlaceIds).Split('\n');

            // The refusal comes back as a failure with empty Data, and the message nests the
            // attachment error inside the general creation error.
            Assert.Equal("False|An error occurred while creating custom trip request: Failed to save attachment 'run.aspx': Failed to save attachment: This file type is not allowed|", reply[1]);
            var parts = reply[0].Split('|');
            Assert.Equal("True|Custom trip request created successfully", parts[0] + "|" + parts[1]);
            using (var db = new SelriRixEntities())
            {
                // Single both fetches the stored request and proves that it is the only one.
                var request = db.CustomTripRequests.Single();
                Assert.Equal(long.Parse(parts[2]), request.ReferenceId);
                Assert.Equal(new object[] { "Inca Trail", traveller.Id, "Pending", 2, false }, new object[] { request.Title, request.CreatedBy, request.ReqStatus, request.NumberOfGuest, request.IsDeleted });
                var files = request.CustomTripReqAttachments.OrderBy(a => a.Id).ToList();
                // The JPEG is expected to be typed "image" and the PDF "file". Ordering by Id
                // keeps the upload order, so the two can be told apart.
                Assert.Equal(new[] { "image|image/jpeg", "file|application/pdf" }, files.Select(a => a.FileType + "|" + a.MimeType));
                // Paths are web-relative under the request's own ReferenceId folder, so
                // WebHost.Folder is prefixed to read the bytes back.
                Assert.All(files, a => Assert.StartsWith($"/Uploads/CustomTrip/{request.ReferenceId}/", a.FilePath));
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(WebHost.Folder + files[0].FilePath));
                Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(WebHost.Folder + files[1].FilePath));
            }

            // These calls run outside the hosted run. A null title fails validation, and a request
            // with no attachments fails too. Neither adds a row, as the title list below confirms.
            AssertResult(service.CreateCustomTripRequest(Trip(null, PlaceIds), traveller.Id).Result, false, "Trip title is required");
            AssertResult(service.CreateCustomTripRequest(Trip("No files", PlaceIds), traveller.Id).Result, false,
                "An error occurred while creating custom trip request: No attachments provided or attachments could not be processed");
            using (var db = new SelriRixEntities())
                Assert.Equal(new[] { "Inca Trail" }, db.CustomTripRequests.Select(x => x.Title));
        }

        [Fact]
        public void GetNewCustomTripRequest_lists_the_pending_requests_open_to_the_operator()
        {
            // Before seeding, an empty result still counts as a success, with its own message.
            AssertResult(service.GetNewCustomTripRequest(olga.Id).Result, true, "No custom trip offers found for this operator");
            SeedRequests();
            var result = service.GetNewCustomTripRequest(olga.Id).Result;
            AssertResult(result, true, "Custom trip offers retrieved successfully");
            // Newest comes first: "For Olga" (4h) precedes "Broadcast" (5h). The otto-private,
            // Accepted and deleted rows are left out.
            Assert.Equal(new[] { "For Olga", "Broadcast" }, Titles(result));
            // The items are CustomTripDTO instances, so a direct cast works. The expected values
            // are the ones Request seeds, with broadcast false for a private request.
            var first = (CustomTripDTO)Items(result, "Data")[0];
            Assert.Equal(new object[] { olga.Id, false, traveller.Id, 3, 900.0 }, new object[] { first.OperatorId, first.IsBroadCast, first.CreatedBy, first.NumberOfGuest, first.MaxBudget });
            // otto sees its own private request even though a different traveller created it,
            // along with the shared broadcast.
            Assert.Equal(new[] { "For Otto", "Broadcast" }, Titles(service.GetNewCustomTripRequest(otto.Id).Result));
        }

        [Fact]
        public void GetMyCustomTripRequests_lists_the_travellers_requests_by_status()
        {
            SeedRequests();
            var result = service.GetMyCustomTripRequests(traveller.Id).Result;
            AssertResult(result, true, "Trip requests retrieved successfully");
            // Only traveller's own, non-deleted requests of any status appear, newest first: Taken
            // (2h), For Olga (4h), Broadcast (5h).
            Assert.Equal(new[] { "Taken", "For Olga", "Broadcast" }, Titles(result));
            Assert.Equal(new[] { "Taken" }, Titles(service.GetMyCustomTripRequests(traveller.Id, "Accepted").Result));
            // No match is still a success, with its own message and an empty Data list.
            var none = service.GetMyCustomTripRequests(otherTraveller.Id, "Accepted").Result;
            AssertResult(none, true, "No trip requests found");
            Assert.Empty(Titles(none));
        }

        [Fact]
        public void GetAllCustomTripRequests_pages_the_requests_by_status_with_names()
        {
            SeedRequests();
            // There are three pending non-deleted rows, so a page size of 2 gives TotalPages 2 (3
            // divided by 2, rounded up).
            var first = service.GetAllCustomTripRequests(1, 2, "Pending").Result;
            AssertResult(first, true, "Custom trip requests retrieved successfully");
            Assert.Equal(new object[] { 3, 2 }, new[] { Prop(first, "Data.TotalCount"), Prop(first, "Data.TotalPages") });
            var page = Items(first, "Data.Data");
            // Page one holds the two newest pending rows, with traveller and operator full names
            // joined in.
            Assert.Equal(new[] { "For Otto|Tom Traveller|Otto Operator", "For Olga|Tina Traveller|Olga Operator" },
                page.Select(x => $"{Prop(x, "Title")}|{Prop(x, "TravellerName")}|{Prop(x, "OperatorName")}"));
            // Page two holds the single oldest pending row. A request with no operator is expected
            // to show "Not Assigned", and the place names come from the seeded places.
            var last = Items(service.GetAllCustomTripRequests(2, 2, "Pending").Result, "Data.Data").Single();
            Assert.Equal("Broadcast|Not Assigned|Lima Lake|Cusco Lake", $"{Prop(last, "Title")}|{Prop(last, "OperatorName")}|{Prop(last, "FromPlaceName")}|{Prop(last, "ToPlaceName")}");
            // Called with no arguments, the count is expected to cover all four non-deleted
            // requests of every status, including the Accepted one.
            Assert.Equal(4, Prop(service.GetAllCustomTripRequests().Result, "Data.TotalCount"));
        }

        [Fact]
        public void GetCustomTripDetails_returns_the_request_with_its_negotiation_order_and_reviews()
        {
            // broadcast: null is expected to come back as false in the details.
            var request = Request("Andes", traveller.Id, "Accepted", broadcast: null);
            var other = Request("Other", otherTraveller.Id);
            // Both olga offers share one participant through the reuse in Offer. The older offer
            // is Revised and the newer one Pending; otto's offer is newest of all.
            Offer(request.ReferenceId, olga.Id, 900, 3, "Revised");
            var olgaNew = Offer(request.ReferenceId, olga.Id, 800, 2);
            var ottos = Offer(request.ReferenceId, otto.Id, 1000, 1);
            Offer(other.ReferenceId, olga.Id, 50);
            using (var db = new SelriRixEntities())
            {
                // Each request gets one image. The extra PDF is attached only to the main request,
                // so the details must filter attachments by ReqId.
                foreach (var r in new[] { request, other })
                    db.CustomTripReqAttachments.Add(new CustomTripReqAttachment { ReqId = r.ReferenceId, FileType = "image", MimeType = "image/png", FilePath = $"/Uploads/CustomTrip/{r.ReferenceId}/a.png", CreatedAt = DateTime.Now });
                db.CustomTripReqAttachments.Add(new CustomTripReqAttachment { ReqId = request.ReferenceId, FileType = "file", MimeType = "application/pdf", FilePath = "/Uploads/CustomTrip/b.pdf", CreatedAt = DateTime.Now });
                // olgaNew gets two attachments and ottos gets one, while the older olga offer gets
                // none.
                foreach (var o in new[] { olgaNew, olgaNew, ottos })
                    db.CustomTripOfferAttachments.Add(new CustomTripOfferAttachment { OfferId = o.OfferId, FileType = "file", MimeType = "application/pdf", FilePath = $"/Uploads/CustomTripOffers/{o.OfferId}/x.pdf", CreatedAt = DateTime.Now });
                db.CustomTripOrders.Add(new CustomTripOrder { ReqId = request.ReferenceId, ParticipentId = olgaNew.ParticipentId, AcceptedOfferId = olgaNew.OfferId, AcceptedAmount = 800, OrderStatus = "Pending", PaymentStatus = "Pending", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now, OrderBy = traveller.Id, OrderTo = olga.Id });
                // Two reviews are added: an older one that is rated and admin-reviewed, and a
                // newer one with neither Stars nor IsAdminReviewd set.
                db.Set<CustomTripReview>().Add(new CustomTripReview { TId = request.ReferenceId, UId = traveller.Id, OperatorId = olga.Id, Stars = 5, Reviews = "Great", CreatedDate = DateTime.Now.AddHours(-1), Status = true, IsActive = true, IsAdminReviewd = true });
                db.Set<CustomTripReview>().Add(new CustomTripReview { TId = request.ReferenceId, UId = traveller.Id, OperatorId = otto.Id, Reviews = "Unrated", CreatedDate = DateTime.Now, Status = true, IsActive = true });
                db.SaveChanges();
            }

            var result = service.GetCustomTripDetails(request.ReferenceId, traveller.Id).Result;
            AssertResult(result, true, "Trip details retrieved successfully");
            var details = Get<CustomTripDetailsDTO>(result, "Data");
            Assert.Equal(new object[] { "Andes", "Accepted", false, 4 }, new object[] { details.TripRequest.Title, details.TripRequest.ReqStatus, details.TripRequest.IsBroadCast, details.TripRequest.Duration });
            // AttachmentName is expected to be the file name at the end of FilePath.
            Assert.Equal(new[] { "a.png|image", "b.pdf|file" }, details.TripRequest.CustomTripReqAttachments.Select(a => a.AttachmentName + "|" + a.AttachmentType));
            // Participants are listed in creation order, olga first.
            Assert.Equal(new[] { olga.Id, otto.Id }, details.Participants.Select(p => p.OperatorId));
            // A participant's offers are listed oldest first, each with its own attachment count:
            // 0 for the older offer and 2 for olgaNew.
            Assert.Equal(new[] { "900|Revised|0", "800|Pending|2" }, details.Participants[0].Offers.Select(o => $"{o.OfferPrice}|{o.OperatorStatus}|{o.OfferAttachments.Count}"));
            Assert.Equal(ottos.OfferId, details.Participants[1].Offers.Single().OfferAttachments.Single().OfferId);
            // PaymentRef was never set on the order, yet it is expected to come back as an empty
            // string.
            Assert.Equal(new object[] { olgaNew.OfferId, 800.0, olga.Id, "" }, new object[] { details.Order.AcceptedOfferId, details.Order.AcceptedAmount, details.Order.OrderTo, details.Order.PaymentRef });
            // Reviews are listed newest first. The unset Stars reads as 0 and the unset
            // IsAdminReviewd as False.
            Assert.Equal(new[] { "Unrated|0|False", "Great|5|True" }, details.Reviews.Select(r => $"{r.Reviews}|{r.Stars}|{r.IsAdminReviewd}"));

            AssertResult(service.GetCustomTripDetails(999, traveller.Id).Result, false, "Trip request not found");
            const string refused = "You are not authorized to view this trip request";
            // A traveller who does not own the request is refused, and so is the owner of the
            // other request.
            AssertResult(service.GetCustomTripDetails(request.ReferenceId, otherTraveller.Id).Result, false, refused);
            AssertResult(service.GetCustomTripDetails(other.ReferenceId, traveller.Id).Result, false, refused);
            // An operator is expected to see both requests, including "Other", on which otto has
            // no offer.
            Assert.Equal(new[] { "Andes", "Other" }, new[] { request, other }.Select(r => Get<CustomTripDetailsDTO>(service.GetCustomTripDetails(r.ReferenceId, otto.Id).Result, "Data").TripRequest.Title));
        }

        [Fact]
        public void SubmitAnOffer_adds_one_participant_and_offer_per_operator_with_its_files()
        {
            // The operator ids go in through the hosted-run input because each submission saves
            // files under WebHost.Folder.
            long reqId = Request("Patagonia", traveller.Id).ReferenceId;
            var replies = WebHost.Instance.Run(DataDirectory, input =>
            {
                var id = input.Split('|').Select(long.Parse).ToArray();
                var service = new CustomTripService();
                // There are five submissions in order: olga with two files, otto with none, otto
                // with a .aspx among its files, otto with one PDF, and olga again.
                return string.Join("\n",
                    Reply(service.SubmitAnOffer(new SubmitOfferDTO { ReqId = id[0], OfferPrice = 1500, Note = "Olga's", Attachments = Files("day1.pdf", "hotel.pdf") }, id[1]).Result, "offerId"),
                    Reply(service.SubmitAnOffer(new SubmitOfferDTO { ReqId = id[0], OfferPrice = 1400, Note = "Otto's", Attachments = new List<CustomTripOfferAttachmentDTO>() }, id[2]).Result, "offerId"),
                    Reply(service.SubmitAnOffer(new SubmitOfferDTO { ReqId = id[0], OfferPrice = 1400, Note = "Otto's", Attachments = Files("plan.pdf", "tour.aspx") }, id[2]).Result, "offerId"),
                    Reply(service.SubmitAnOffer(new SubmitOfferDTO { ReqId = id[0], OfferPrice = 1400, Note = "Otto's", Attachments = Files("plan.pdf") }, id[2]).Result, "offerId"),
                    Reply(service.SubmitAnOffer(new SubmitOfferDTO { ReqId = id[0], OfferPrice = 1200, Attachments = Files("again.pdf") }, id[1]).Result, "offerId"));
            }, $"{reqId}|{olga.Id}|{otto.Id}").Split('\n');

            Assert.StartsWith("True|Offer submitted successfully|", replies[0]);
            // A submission with no files fails before anything is stored. Only two participants
            // and two offers exist afterwards, so otto's two failed attempts leave no rows.
            Assert.Equal("False|An error occurred while submitting offer: At least one attachment is required|", replies[1]);
            Assert.Equal("False|An error occurred while submitting offer: Failed to save attachment 'tour.aspx': Failed to save offer attachment: This file type is not allowed|", replies[2]);
            Assert.StartsWith("True|Offer submitted successfully|", replies[3]);
            // The repeated submission by olga is refused with its own plain message, not wrapped
            // in the general error.
            Assert.Equal("False|You have submitted an offer for this request already.|", replies[4]);
            using (var db = new SelriRixEntities())
            {
                // Exactly one participant is expected per operator, both in Pending status.
                Assert.Equal(new[] { $"{olga.Id}|Pending", $"{otto.Id}|Pending" }, db.CustomTripOfferParticipends.Where(p => p.ReqId == reqId).OrderBy(p => p.ParticipentId).ToList().Select(p => p.OperatorId + "|" + p.Status));
                var offers = db.CustomTripOffers.OrderBy(o => o.OfferId).ToList();
                // The stored offer ids are the ones returned in the two successful replies.
                Assert.Equal(new[] { replies[0].Split('|')[2], replies[3].Split('|')[2] }, offers.Select(o => o.OfferId.ToString()));
                Assert.Equal(new[] { "1500|Submitted|Pending|2", "1400|Submitted|Pending|1" }, offers.Select(o => $"{o.OfferPrice}|{o.TravellerStatus}|{o.OperatorStatus}|{o.CustomTripOfferAttachments.Count}"));
                foreach (var file in offers.SelectMany(o => o.CustomTripOfferAttachments))
                {
                    Assert.StartsWith($"/Uploads/CustomTripOffers/{file.OfferId}/", file.FilePath);
                    // Each saved offer file is the two-byte content built by Files, stored under
                    // its own offer's folder.
                    Assert.Equal(2, File.ReadAllBytes(WebHost.Folder + file.FilePath).Length);
                }
            }
        }

        [Fact]
        public void ReviseOffer_records_the_travellers_revision_request_on_that_offer()
        {
            long reqId = Request("Atacama", traveller.Id).ReferenceId;
            // otto's offer stays in place to show that a revision touches only the targeted offer.
            var olgas = Offer(reqId, olga.Id, 700);
            Offer(reqId, otto.Id, 650);
            AssertResult(service.ReviseOffer(new ReviseOfferDTO { OfferId = 999 }, traveller.Id).Result, false, "Offer not found");
            // Only the owner of the request may ask for a revision.
            AssertResult(service.ReviseOffer(new ReviseOfferDTO { OfferId = olgas.OfferId, Comment = "Mine" }, otherTraveller.Id).Result, false, "You are not authorized to revise this offer");
            var result = service.ReviseOffer(new ReviseOfferDTO { OfferId = olgas.OfferId, Comment = "Cheaper hotel please" }, traveller.Id).Result;
            AssertResult(result, true, "Offer revision request submitted successfully");
            Assert.Equal(olgas.OfferId, Prop(result, "Data.offerId"));
            // The targeted offer becomes Revised and carries the comment, while otto's offer stays
            // Pending with no comment.
            using (var db = new SelriRixEntities())
                Assert.Equal(new[] { "Revised|Cheaper hotel please", "Pending|" }, db.CustomTripOffers.OrderBy(o => o.OfferId).ToList().Select(o => o.OperatorStatus + "|" + o.TravellerComments));
        }

        [Fact]
        public void CreateRevisedOffer_supersedes_the_latest_offer_with_a_new_one_and_its_files()
        {
            long reqId = Request("Uyuni", traveller.Id).ReferenceId;
            // olga has two offers under one participant. The 900 offer is the latest, and otto's
            // 880 offer is newer still.
            Offer(reqId, olga.Id, 950, 3);
            var latest = Offer(reqId, olga.Id, 900, 2);
            Offer(reqId, otto.Id, 880, 1);
            var replies = WebHost.Instance.Run(DataDirectory, input =>
            {
                var id = input.Split('|').Select(long.Parse).ToArray();
                var service = new CustomTripService();
                return string.Join("\n",
                    Reply(service.CreateRevisedOffer(new CreateRevisedOfferDTO { ParticipentId = id[0], OfferPrice = 1, Attachments = Files("x.pdf") }, id[2]).Result, "offerId"),
                    Reply(service.CreateRevisedOffer(new CreateRevisedOfferDTO { ParticipentId = id[0], OfferPrice = 850, Note = "Cheaper hotel", Attachments = Files("v2.pdf") }, id[1]).Result, "offerId"));
            }, $"{latest.ParticipentId}|{olga.Id}|{otto.Id}").Split('\n');

            Assert.Equal("False|You are not authorized to create offer for this participant|", replies[0]);
            Assert.StartsWith("True|Revised offer created successfully|", replies[1]);
            using (var db = new SelriRixEntities())
            {
                var offers = db.CustomTripOffers.OrderBy(o => o.OfferId).ToList();
                // Only olga's latest offer (900) turns Revised. The older 950 offer and otto's 880
                // offer stay Pending, and the new 850 offer is appended as Pending.
                Assert.Equal(new[] { "950|Pending", "900|Revised", "880|Pending", "850|Pending" }, offers.Select(o => o.OfferPrice + "|" + o.OperatorStatus));
                var added = offers.Last();
                Assert.Equal(new object[] { replies[1].Split('|')[2], latest.ParticipentId, "Submitted", "Cheaper hotel" }, new object[] { added.OfferId.ToString(), added.ParticipentId, added.TravellerStatus, added.Note });
                // The revised offer's single file is the two-byte content built by Files.
                Assert.Equal(2, File.ReadAllBytes(WebHost.Folder + added.CustomTripOfferAttachments.Single().FilePath).Length);
            }
        }

        [Fact]
        public void AcceptOffer_creates_the_order_and_closes_the_negotiation()
        {
            long reqId = Request("Machu Picchu", traveller.Id).ReferenceId;
            Offer(reqId, olga.Id, 900, 3);
            var olgaNew = Offer(reqId, olga.Id, 800, 2);
            var ottos = Offer(reqId, otto.Id, 1000, 1);
            // Someone other than the request owner cannot accept.
            AssertResult(service.AcceptOffer(new AcceptOfferDTO { OfferId = olgaNew.OfferId }, otherTraveller.Id).Result, false, "You are not authorized to accept this offer");
            var result = service.AcceptOffer(new AcceptOfferDTO { OfferId = olgaNew.OfferId }, traveller.Id).Result;
            AssertResult(result, true, "Offer accepted successfully");
            // Once one offer is accepted, accepting any other offer on the same request is
            // refused.
            AssertResult(service.AcceptOffer(new AcceptOfferDTO { OfferId = ottos.OfferId }, traveller.Id).Result, false, "An offer for this request has already been accepted");
            using (var db = new SelriRixEntities())
            {
                var order = db.CustomTripOrders.Single();
                // The reply's orderId matches the single order row created from olgaNew at 800,
                // with traveller as OrderBy and olga as OrderTo.
                Assert.Equal(order.OrderId, Prop(result, "Data.orderId"));
                Assert.Equal(new object[] { reqId, olgaNew.ParticipentId, olgaNew.OfferId, 800.0, "Pending", "Pending", traveller.Id, olga.Id },
                    new object[] { order.ReqId, order.ParticipentId, order.AcceptedOfferId, order.AcceptedAmount, order.OrderStatus, order.PaymentStatus, order.OrderBy, order.OrderTo });
                Assert.Equal("Accepted", db.CustomTripRequests.Find(reqId).ReqStatus);
                // The participant that made the accepted offer becomes Accepted, and the other
                // participant becomes Rejected.
                Assert.Equal(new[] { "Accepted", "Rejected" }, db.CustomTripOfferParticipends.OrderBy(p => p.ParticipentId).Select(p => p.Status));
                // Every other offer, including olga's own older one, becomes Rejected on the
                // traveller side.
                Assert.Equal(new[] { "Rejected", "Accepted", "Rejected" }, db.CustomTripOffers.OrderBy(o => o.OfferId).Select(o => o.TravellerStatus));
            }
        }

        [Fact]
        public void GetAllOrders_pages_the_orders_by_status_with_request_traveller_and_operator()
        {
            // Each order gets its own request. The ages are 3h, 2h and 1h, so La Paz is the
            // newest.
            Order("Quito", olga, 700, "Pending", 3);
            Order("Bogota", olga, 600, "Paid", 2);
            Order("La Paz", otto, 500, "Pending", 1);
            var result = service.GetAllOrders(1, 10, "Pending").Result;
            AssertResult(result, true, "Orders retrieved successfully");
            // Pending orders are listed newest first, with the request title and both users' full
            // names joined in.
            Assert.Equal(new[] { "La Paz|500|Tina Traveller|Otto Operator", "Quito|700|Tina Traveller|Olga Operator" },
                Items(result, "Data.Data").Select(x => $"{Prop(x, "TripRequest.Title")}|{Prop(x, "AcceptedAmount")}|{Prop(x, "Traveller.FullName")}|{Prop(x, "Operator.FullName")}"));
            // Called without a status, the three orders in pages of 2 give TotalPages 2, and the
            // oldest, Quito, is alone on page two.
            var page = service.GetAllOrders(2, 2).Result;
            Assert.Equal(new object[] { 3, 2, "Quito" }, new[] { Prop(page, "Data.TotalCount"), Prop(page, "Data.TotalPages"), Prop(Items(page, "Data.Data").Single(), "TripRequest.Title") });
        }
    }
}
