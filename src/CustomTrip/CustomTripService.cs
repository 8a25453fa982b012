/*
 * Runs the custom-trip workflow. A traveller files a request with an attachment list, and
 * operators answer with priced offers that carry files. The traveller can then ask for a revision
 * or accept one offer, which becomes an order. Read calls return requests, details and orders. The
 * writes that take files all follow the same order: check input or ownership, save the parent row
 * to get its generated id, write each upload into a folder named after that id, add attachment
 * rows, then commit. Any exception is rolled back inside the method and turned into a serialized
 * failure message by its outer catch. Request creation and both paged listings use the shared
 * context field; the other methods open their own context.
 */
using DataEntites.Model.CustomTrip;
using System;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Utilties.Genral;
using DataEntites.GeneraicRepositroy;
using System.Collections.Generic;
using System.Web;

namespace Buisness.Core.CustomTrip
{
    /// <summary>
    /// Rows are linked by ids. A participant row pairs an operator with a request's ReferenceId,
    /// each offer points to its participant through ParticipentId, and an order records the
    /// request, the participant and the accepted offer. Statuses are plain strings such as Pending,
    /// Submitted, Revised, Accepted and Rejected. They are compared by exact text, so a spelling
    /// change in one method silently breaks the checks in another.
    /// </summary>
    public class CustomTripService : ICustomTripService
    {
        /// <summary>
        /// This context lives as long as the service object and is used by CreateCustomTripRequest,
        /// GetAllCustomTripRequests and GetAllOrders. Every other public method declares a local db
        /// that hides this field and is disposed when that method ends.
        /// </summary>
        Buisness.Core.DbContext.SelriRixEntities db = new Buisness.Core.DbContext.SelriRixEntities();
        // Uploads are kept under web-served folders: only images and documents are accepted, never a file the server could run
        private static readonly string[] allowedAttachmentExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tiff", ".webp", ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".txt" };
        /// <summary>
        /// Every path returns a serialized result. Missing input gives a failure message with
        /// false, success gives an object carrying the new referenceId, and any exception gives a
        /// failure message containing its text. The request row and its attachment rows are written
        /// in one transaction, so a failed file or row removes the request from the database again.
        /// </summary>
        public async Task<object> CreateCustomTripRequest(CustomTripDTO trip, long userId)
        {
            // This outer catch receives whatever the transaction block rethrows after its rollback
            // and turns it into a failure response, so no exception reaches the caller.
            try
            {
                // Validate input
                if (trip == null)
                {
                    // The checks run in a fixed order and stop at the first failure. A DTO missing
                    // both title and email therefore gets only the title message.
                    return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Custom trip data cannot be null", false);
                }

                // IsNullOrEmpty lets a value made only of spaces through. The same holds for the
                // name, email and phone checks below.
                if (string.IsNullOrEmpty(trip.Title))
                {
                    return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Trip title is required", false);
                }

                if (string.IsNullOrEmpty(trip.Name))
                {
                    return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Contact name is required", false);
                }

                if (string.IsNullOrEmpty(trip.Email))
                {
                    return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Email is required", false);
                }


                // Email and phone are checked only for being non-empty; their format is not
                // checked, and the value is stored as given.
                if (string.IsNullOrEmpty(trip.Phone))
                {
                    return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Phone number is required", false);
                }

                // Create new custom trip request
                var customTripRequest = new Buisness.Core.DbContext.CustomTripRequest
                {
                    Title = trip.Title,
                    FromCountry = trip.FromCountry,
                    FromPlace = trip.FromPlace,
                    ToCountry = trip.ToCountry,
                    ToPlace = trip.ToPlace,
                    StartDate = trip.StartDate,
                    EndDate = trip.EndDate,
                    Duration = trip.Duration,
                    NumberOfGuest = trip.NumberOfGuest,
                    MinBudget = trip.MinBudget,
                    MaxBudget = trip.MaxBudget,
                    PreferLanguage = trip.PreferLanguage ?? "",
                    TripType = trip.TripType ?? "",
                    AccomodationType = trip.AccomodationType ?? "",
                    TransportType = trip.TransportType ?? "",
                    Activities = trip.Activities ?? "",
                    Note = trip.Note ?? "",
                    IsBroadCast = trip.IsBroadCast,
                    CreatedBy = userId,
                    OperatorId = trip.OperatorId,
                    ReqStatus = "Pending", // Default status
                    Name = trip.Name,
                    Phone = trip.Phone,
                    EmergencyPhone = trip.EmergencyPhone ?? "",
                    Email = trip.Email,
                    CreatedAt = DateTime.Now,
                    UpdatedAt = DateTime.Now,
                    IsDeleted = false
                };

                // By this point the entity has its optional text fields set to empty strings
                // instead of null, status Pending and CreatedBy set to the caller's userId. The
                // transaction is opened on the shared context, so the request insert and the later
                // attachment inserts commit or roll back together.
                using (var transaction = db.Database.BeginTransaction())
                {
                    try
                    {
                        // Save to database
                        db.CustomTripRequests.Add(customTripRequest);
                        // This first SaveChanges must run before any file is handled. It inserts
                        // the request so the database assigns ReferenceId, which names the upload
                        // folder and fills ReqId on every attachment row. The insert is still
                        // inside the open transaction, so a later rollback removes it.
                        db.SaveChanges();


                        // Get the generated ReferenceId
                        long generatedReferenceId = customTripRequest.ReferenceId;

                        // Holds the DTOs of the files actually written to disk. Its count decides
                        // whether the second SaveChanges runs.
                        var savedAttachments = new List<DataEntites.Model.CustomTrip.CustomTripReqAttachmentDTO>();

                        // A null or empty attachment list goes to the else branch and throws, so a
                        // request cannot be stored without a list. A non-empty list whose entries
                        // are all skipped still reaches Commit with no attachment rows.
                        if (trip.CustomTripReqAttachments != null && trip.CustomTripReqAttachments.Any())
                        {
                            foreach (var attachment in trip.CustomTripReqAttachments)
                            {
                                // The type pattern accepts only an HttpPostedFile. An entry that
                                // holds any other object, or null, is skipped without an error.
                                if (attachment.AttachmentFile != null && attachment.AttachmentFile is HttpPostedFile postedFile)
                                {
                                    // Any exception from saving one file is wrapped with that
                                    // file's name and escapes to the transaction catch. That rolls
                                    // back the request, so one bad file fails the whole call.
                                    try
                                    {
                                        // Save file to server
                                        var savedAttachment = await SaveAttachment(postedFile, generatedReferenceId);

                                        // SaveAttachment returns null for a missing or zero-byte
                                        // upload. Such an entry is skipped and does not fail the
                                        // request.
                                        if (savedAttachment != null)
                                        {
                                            // Determine attachment type based on file extension
                                            var attachmentType = GetAttachmentType(postedFile.FileName);

                                            // Create database entity
                                            var attachmentEntity = new Buisness.Core.DbContext.CustomTripReqAttachment()
                                            {
                                                ReqId = generatedReferenceId,
                                                FileType = attachmentType,
                                                MimeType = savedAttachment.MimeType ?? "",
                                                FilePath = savedAttachment.AttachmentPath ?? "",
                                                CreatedAt = DateTime.Now,
                                                IsDeleted = false
                                            };

                                            // Add to database
                                            db.CustomTripReqAttachments.Add(attachmentEntity);
                                            // The database row takes its FileType from
                                            // GetAttachmentType, which is image or file. The DTO
                                            // kept in this list carries the bare extension instead
                                            // and is used only to count the saved files.
                                            savedAttachments.Add(savedAttachment);
                                        }
                                    }
                                    catch (Exception attachmentEx)
                                    {
                                        // The message nests the file name around SaveAttachment's
                                        // own wrapped message. For example, a rejected a.exe
                                        // produces "Failed to save attachment 'a.exe': Failed to
                                        // save attachment: This file type is not allowed".
                                        throw new InvalidOperationException($"Failed to save attachment '{postedFile.FileName}': {attachmentEx.Message}", attachmentEx);
                                    }
                                }
                            }

                            // The second SaveChanges inserts all the attachment rows added in the
                            // loop in one call. It is skipped when no file was written.
                            if (savedAttachments.Any())
                            {
                                try
                                {
                                    db.SaveChanges();
                                }
                                catch (Exception saveEx)
                                {
                                    // The wrapped exception still goes to the catch below, which
                                    // rolls back both the attachment rows and the request row.
                                    throw new InvalidOperationException($"Failed to save attachments to database: {saveEx.Message}", saveEx);
                                }
                            }
                        }
                        else
                        {
                            // This throws instead of returning so that the catch below rolls back
                            // the request already inserted by the first SaveChanges.
                            throw new InvalidOperationException("No attachments provided or attachments could not be processed");
                        }

                        // Prepare response object
                        var responseData = new
                        {
                            referenceId = generatedReferenceId
                        };

                        // Commit is reached only after both saves succeed. A DbContextTransaction
                        // disposed by the using block without Commit is rolled back.
                        transaction.Commit();
                        return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Custom trip request created successfully", true, responseData);
                    }
                    catch (Exception)
                    {
                        // Rollback undoes every insert made on this transaction. The bare throw
                        // keeps the original exception and stack for the outer catch.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                // The final text adds this prefix in front of any nested messages. With the a.exe
                // example the caller sees all three prefixes in a row, ending in "This file type
                // is not allowed".
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while creating custom trip request: {ex.Message}", false);
            }
        }

        // Helper method to save attachment to file system
        private async Task<DataEntites.Model.CustomTrip.CustomTripReqAttachmentDTO> SaveAttachment(HttpPostedFile postedFile, long referenceId)
        {
            // The body contains no await, so it runs to the end on the calling thread, and
            // HttpContext.Current below is the caller's request context. The catch rewraps every
            // exception, including the file-type rejection, as an InvalidOperationException with a
            // "Failed to save attachment:" prefix.
            try
            {
                // Validate file
                if (postedFile == null || postedFile.ContentLength == 0)
                {
                    // Null and zero-byte uploads return null instead of throwing, and callers
                    // treat null as "skip this entry".
                    return null;
                }

                // The extension is lowercased before the lookup, so PHOTO.JPG matches .jpg. A name
                // with no extension gives an empty string, which is not in the list and is
                // rejected. Only the last extension counts: report.pdf.txt is checked as .txt.
                if (!allowedAttachmentExtensions.Contains(Path.GetExtension(postedFile.FileName).ToLower()))
                {
                    throw new InvalidOperationException("This file type is not allowed");
                }

                // Create upload directory if it doesn't exist under the Uploads folder
                var uploadDirectory = $"~/Uploads/CustomTrip";
                // MapPath resolves the virtual path against the application root through the
                // current HTTP request. It therefore works only while a web request is being
                // served.
                var physicalPath = HttpContext.Current.Server.MapPath(uploadDirectory);

                // Directory.CreateDirectory also creates missing parent folders and does nothing
                // when the folder already exists. The Exists checks only avoid a redundant call.
                if (!Directory.Exists(physicalPath))
                {
                    Directory.CreateDirectory(physicalPath);
                }

                // Each request gets its own subfolder named after its numeric ReferenceId. For
                // example, ReferenceId 42 uses Uploads/CustomTrip/42 under the site root.
                var referenceDirectory = Path.Combine(physicalPath, referenceId.ToString());
                if (!Directory.Exists(referenceDirectory))
                {
                    Directory.CreateDirectory(referenceDirectory);
                }

                // Generate unique filename
                var fileExtension = Path.GetExtension(postedFile.FileName);
                // The stored name is a new GUID plus the original extension, in its original case.
                // Two uploads with the same client name never overwrite each other, and the
                // client's file name never becomes part of the disk path.
                var uniqueFileName = $"{Guid.NewGuid().ToString()}{fileExtension}";
                var filePath = Path.Combine(referenceDirectory, uniqueFileName);

                // Save file
                postedFile.SaveAs(filePath);

                // Create attachment DTO
                var attachmentDto = new DataEntites.Model.CustomTrip.CustomTripReqAttachmentDTO
                {
                    ReferenceId = referenceId,
                    AttachmentName = postedFile.FileName,
                    AttachmentPath = $"{uploadDirectory.Replace("~", "")}/{referenceId}/{uniqueFileName}",
                    AttachmentType = fileExtension.Replace(".", ""),
                    AttachmentSize = postedFile.ContentLength,
                    MimeType = postedFile.ContentType,
                    CreatedAt = DateTime.Now,
                    IsDeleted = false
                };

                // AttachmentPath is the site-relative form of the saved file: removing ~ from the
                // virtual directory gives /Uploads/CustomTrip/42/<guid>.pdf for the example above,
                // and this string is what the attachment row stores. AttachmentType here is the
                // extension without its dot, such as pdf.
                return attachmentDto;
            }
            catch (Exception ex)
            {
                // The new message keeps the inner message text after the prefix.
                // CreateCustomTripRequest then wraps it once more with the file name.
                throw new InvalidOperationException($"Failed to save attachment: {ex.Message}", ex);
            }
        }

        // Helper method to determine attachment type
        private string GetAttachmentType(string fileName)
        {
            // A null or empty name is labelled as a generic file, without any lookup.
            if (string.IsNullOrEmpty(fileName))
                return "file";

            // Lowercasing makes the match case-insensitive, so IMG.PNG gives .png and returns
            // image.
            var extension = Path.GetExtension(fileName).ToLower();

            // Image extensions
            var imageExtensions = new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tiff", ".webp" };

            // This list repeats the image entries of allowedAttachmentExtensions. A new image
            // format added to only one of the two lists is either rejected on upload or labelled
            // file.
            if (imageExtensions.Contains(extension))
            {
                return "image";
            }

            // Documents, text files and any other extension fall through to file.
            return "file";
        }

        /// <summary>
        /// Follows the same steps as SaveAttachment, with three differences: files go under
        /// Uploads/CustomTripOffers, each generated OfferId gets its own subfolder, and the DTO's
        /// AttachmentType is the image or file label instead of the raw extension. Like
        /// SaveAttachment, it contains no await and runs to the end on the caller's thread.
        /// </summary>
        private async Task<DataEntites.Model.CustomTrip.CustomTripOfferAttachmentDTO> SaveOfferAttachment(HttpPostedFile postedFile, long offerId)
        {
            try
            {
                // Validate file
                if (postedFile == null || postedFile.ContentLength == 0)
                {
                    // As for request files, null or empty uploads return null, and the offer
                    // methods skip them.
                    return null;
                }

                // The offer files use the same extension whitelist and the same lowercase
                // comparison as request files.
                if (!allowedAttachmentExtensions.Contains(Path.GetExtension(postedFile.FileName).ToLower()))
                {
                    throw new InvalidOperationException("This file type is not allowed");
                }

                // Create upload directory if it doesn't exist
                var uploadDirectory = $"~/Uploads/CustomTripOffers";
                // MapPath again needs a live web request. The folder is a sibling of the request
                // uploads folder.
                var physicalPath = HttpContext.Current.Server.MapPath(uploadDirectory);

                if (!Directory.Exists(physicalPath))
                {
                    Directory.CreateDirectory(physicalPath);
                }

                // Create specific directory for this offer
                var offerDirectory = Path.Combine(physicalPath, offerId.ToString());
                // Offer 7 uses Uploads/CustomTripOffers/7. Because each revised offer gets a new
                // OfferId, every revision also gets a fresh folder, and older offer files stay
                // where they were.
                if (!Directory.Exists(offerDirectory))
                {
                    Directory.CreateDirectory(offerDirectory);
                }

                // Generate unique filename
                var fileExtension = Path.GetExtension(postedFile.FileName);
                // The GUID name keeps the client's extension, so the saved file and the whitelist
                // check agree on its type.
                var uniqueFileName = $"{Guid.NewGuid().ToString()}{fileExtension}";
                var filePath = Path.Combine(offerDirectory, uniqueFileName);

                // Save file
                postedFile.SaveAs(filePath);

                // Create attachment DTO
                var attachmentDto = new DataEntites.Model.CustomTrip.CustomTripOfferAttachmentDTO
                {
                    OfferId = offerId,
                    AttachmentName = postedFile.FileName,
                    AttachmentPath = $"/Uploads/CustomTripOffers/{offerId}/{uniqueFileName}",
                    AttachmentType = GetAttachmentType(postedFile.FileName),
                    AttachmentSize = postedFile.ContentLength,
                    MimeType = postedFile.ContentType,
                    CreatedAt = DateTime.Now,
                    IsDeleted = false
                };

                // Unlike SaveAttachment, the path prefix here is written out literally and must
                // stay the same as uploadDirectory above. For offer 7 it becomes
                // /Uploads/CustomTripOffers/7/<guid>.jpg.
                return attachmentDto;
            }
            catch (Exception ex)
            {
                // Every failure, including the whitelist rejection, leaves this method as
                // InvalidOperationException with a "Failed to save offer attachment:" prefix.
                throw new InvalidOperationException($"Failed to save offer attachment: {ex.Message}", ex);
            }
        }


        /// <summary>
        /// Runs synchronously and hands back an already completed Task. The only input is userId,
        /// passed as a BigInt to a stored procedure with a fixed name.
        /// </summary>
        public Task<object> GetNewCustomTripRequest(long userId)
        {
            try
            {
                // Create SQL parameters
                var userIdParam = new SqlParameter("UserId", SqlDbType.BigInt) { Value = userId };

                // SqlClient accepts the parameter name without @, and it binds to @UserId in the
                // command text. The rows come back as a list of CustomTripDTO.
                var customTripRequests = SpRepository<CustomTripDTO>.GetListWithStoreProcedure("exec Get_CustomTrip_Offers_By_UserId @UserId", userIdParam);

                // An empty result is still reported as success, but without a data object. Callers
                // must check the flag and the presence of data separately.
                if (customTripRequests != null && customTripRequests.Count > 0)
                {
                    return Task.FromResult(Utilties.Genral.ObjectSerilization.GetSerilizedObject("Custom trip offers retrieved successfully", true, customTripRequests));
                }
                else
                {
                    return Task.FromResult(Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("No custom trip offers found for this operator", true));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the procedure call become a failure response inside a completed
                // Task, never a faulted Task.
                return Task.FromResult(Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while retrieving custom trip offers: {ex.Message}", false));
            }
        }

        /// <summary>
        /// The operator side of the flow: it records this operator as a participant on the request,
        /// adds the first offer, stores its files and commits. All of this runs in one transaction
        /// on a fresh context.
        /// </summary>
        public async Task<object> SubmitAnOffer(SubmitOfferDTO offer, long operatorId)
        {
            try
            {
                // This local context hides the shared field, so this call shares no tracked
                // entities with the methods that use the field.
                using (var db = new Buisness.Core.DbContext.SelriRixEntities())
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        try
                        {
                            // Get or create participant
                            var participant = db.CustomTripOfferParticipends
                                .FirstOrDefault(p => p.ReqId == offer.ReqId && p.OperatorId == operatorId);

                            // The participant row for this request and operator is the duplicate
                            // guard. If it already exists, the call returns before any write.
                            // Leaving the using blocks without Commit simply discards the empty
                            // transaction.
                            if (participant == null)
                            {
                                participant = new Buisness.Core.DbContext.CustomTripOfferParticipend
                                {
                                    OperatorId = operatorId,
                                    ReqId = offer.ReqId,
                                    CreatedAt = DateTime.Now,
                                    Status = "Pending"
                                };
                                db.CustomTripOfferParticipends.Add(participant);
                                // Saved at once so the database assigns ParticipentId, which the
                                // offer below needs.
                                db.SaveChanges();
                            }
                            else
                            {
                                // This early return happens inside the transaction block but
                                // before any change, so nothing is written.
                                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("You have submitted an offer for this request already.", false);
                            }
                            // Create offer
                            var customTripOffer = new Buisness.Core.DbContext.CustomTripOffer
                            {
                                CreatedAt = DateTime.Now,
                                ParticipentId = participant.ParticipentId,
                                Note = offer.Note ?? "",
                                OfferPrice = offer.OfferPrice,
                                TravellerStatus = "Submitted",
                                OperatorStatus = "Pending",
                                TravellerComments = offer.TravellerComments ?? ""
                            };

                            db.CustomTripOffers.Add(customTripOffer);
                            // Saving the offer yields OfferId, which names the upload folder and
                            // links each attachment row.
                            db.SaveChanges();

                            long generatedOfferId = customTripOffer.OfferId;

                            // This check runs only after the participant and offer are inserted.
                            // The throw relies on the rollback in the catch to remove both rows
                            // again.
                            if (offer.Attachments == null || offer.Attachments.Count == 0)
                            {
                                throw new InvalidOperationException("At least one attachment is required");
                            }

                            var savedAttachments = new List<DataEntites.Model.CustomTrip.CustomTripOfferAttachmentDTO>();
                            foreach (var attachment in offer.Attachments)
                            {
                                // Only HttpPostedFile entries are processed; any other entry is
                                // skipped quietly and is not counted.
                                if (attachment.AttachmentFile != null && attachment.AttachmentFile is HttpPostedFile postedFile)
                                {
                                    try
                                    {
                                        // The file is written to disk under the offer's folder
                                        // before its row exists. The row is added to the context
                                        // only when a DTO comes back.
                                        var savedAttachment = await SaveOfferAttachment(postedFile, generatedOfferId);

                                        // A null return means an empty upload, which is skipped
                                        // without failing the offer.
                                        if (savedAttachment != null)
                                        {
                                            var attachmentType = GetAttachmentType(postedFile.FileName);

                                            var attachmentEntity = new Buisness.Core.DbContext.CustomTripOfferAttachment
                                            {
                                                OfferId = generatedOfferId,
                                                FileType = attachmentType,
                                                MimeType = savedAttachment.MimeType ?? "",
                                                FilePath = savedAttachment.AttachmentPath ?? "",
                                                CreatedAt = DateTime.Now,
                                                IsDeleted = false
                                            };

                                            db.CustomTripOfferAttachments.Add(attachmentEntity);
                                            savedAttachments.Add(savedAttachment);
                                        }
                                    }
                                    catch (Exception attachmentEx)
                                    {
                                        // The exception escapes to the transaction catch, so the
                                        // participant, the offer and any attachment rows added so
                                        // far are rolled back.
                                        throw new InvalidOperationException($"Failed to save attachment '{postedFile.FileName}': {attachmentEx.Message}", attachmentEx);
                                    }
                                }
                            }

                            // Unlike request creation, an offer whose entries were all skipped
                            // fails here and is rolled back, so a stored offer always has at least
                            // one attachment row.
                            if (savedAttachments.Any())
                            {
                                try
                                {
                                    db.SaveChanges();
                                    // Commit sits inside this try, so a failing Commit is also
                                    // reported as a save failure and then passes through the
                                    // rollback in the outer catch.
                                    transaction.Commit();
                                }
                                catch (Exception saveEx)
                                {
                                    throw new InvalidOperationException($"Failed to save attachments to database: {saveEx.Message}", saveEx);
                                }
                            }
                            else
                            {
                                // This branch is reached when the list had entries but none was a
                                // non-empty HttpPostedFile.
                                throw new InvalidOperationException("No attachments provided or attachments could not be processed");
                            }
                            var responseData = new
                            {
                                offerId = generatedOfferId
                            };

                            // Reached only after Commit. The response carries the new offerId.
                            return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Offer submitted successfully", true, responseData);
                        }
                        catch (Exception ex)
                        {
                            // Rolls back every insert made in this call, then rethrows so the
                            // outer catch can build the failure message.
                            transaction.Rollback();
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Validation errors and database errors both end here with the same prefix, so
                // callers tell them apart only by the message text.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while submitting offer: {ex.Message}", false);
            }
        }

        /// <summary>
        /// The traveller asks for an offer to be reworked. Ownership is traced from the offer to
        /// its participant to the request, and only the request's creator may go on. Only two
        /// fields of the offer change, in a single SaveChanges, so no transaction is opened.
        /// </summary>
        public async Task<object> ReviseOffer(ReviseOfferDTO reviseOffer, long travellerId)
        {
            try
            {
                using (var db = new Buisness.Core.DbContext.SelriRixEntities())
                {
                    // Validate offer exists
                    var offer = db.CustomTripOffers.FirstOrDefault(o => o.OfferId == reviseOffer.OfferId);
                    // Each lookup returns its own not-found message, so the caller can see which
                    // link in the chain is missing.
                    if (offer == null)
                    {
                        return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Offer not found", false);
                    }

                    // Validate participant exists and get participant details
                    var participant = db.CustomTripOfferParticipends.FirstOrDefault(p => p.ParticipentId == offer.ParticipentId);
                    if (participant == null)
                    {
                        return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Participant not found", false);
                    }

                    // Validate trip request exists and check if traveller is authorized
                    var tripRequest = db.CustomTripRequests.FirstOrDefault(t => t.ReferenceId == participant.ReqId);
                    // The request is found through the participant's ReqId, not through anything
                    // the caller sends, so the ownership check cannot be pointed at another
                    // request.
                    if (tripRequest == null)
                    {
                        return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Trip request not found", false);
                    }

                    // The traveller id must equal the request's CreatedBy. An operator or any
                    // other user gets the not-authorized message, and nothing changes.
                    if (tripRequest.CreatedBy != travellerId)
                    {
                        return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("You are not authorized to revise this offer", false);
                    }

                    // Update offer status and traveller comments
                    offer.OperatorStatus = "Revised";
                    // The comment replaces whatever TravellerComments held before, and a null
                    // comment is stored as an empty string. TravellerStatus is left as it was.
                    offer.TravellerComments = reviseOffer.Comment ?? "";

                    // Writes both changed fields in one statement batch.
                    db.SaveChanges();

                    // Return response
                    var responseData = new
                    {
                        offerId = offer.OfferId,
                    };

                    // The response echoes only the offerId. The operator is expected to call
                    // CreateRevisedOffer next, which adds a new offer rather than editing this
                    // one.
                    return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Offer revision request submitted successfully", true, responseData);
                }
            }
            catch (Exception ex)
            {
                // Lookup or save exceptions become a failure message with this prefix.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while revising offer: {ex.Message}", false);
            }
        }

        /// <summary>
        /// The operator answers a revision. The participant must belong to this operator, the
        /// participant's newest offer is marked Revised, and a new Pending offer with its own files
        /// is added, all in one transaction.
        /// </summary>
        public async Task<object> CreateRevisedOffer(CreateRevisedOfferDTO revisedOffer, long operatorId)
        {
            try
            {
                using (var db = new Buisness.Core.DbContext.SelriRixEntities())
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        try
                        {
                            // Validate participant exists and belongs to the operator
                            var participant = db.CustomTripOfferParticipends.FirstOrDefault(p => p.ParticipentId == revisedOffer.ParticipentId);
                            // The participant is looked up only by the id the caller sends. The
                            // ownership test comes next.
                            if (participant == null)
                            {
                                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Participant not found", false);
                            }

                            // Compared with the caller's operatorId, so an operator cannot add
                            // offers under another operator's participant row.
                            if (participant.OperatorId != operatorId)
                            {
                                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("You are not authorized to create offer for this participant", false);
                            }

                            // The newest offer is chosen by CreatedAt. With offers created at
                            // 10:00 and 11:00, the 11:00 one is marked. With no offers, nothing is
                            // marked and the new offer is simply added.
                            var latestOffer = db.CustomTripOffers.Where(o => o.ParticipentId == revisedOffer.ParticipentId)
                                .OrderByDescending(o => o.CreatedAt)
                                .FirstOrDefault();
                            if (latestOffer != null)
                            {
                                // This change is only tracked here. The SaveChanges that inserts
                                // the new offer writes it, inside the same transaction.
                                latestOffer.OperatorStatus = "Revised";
                            }

                            // Create new revised offer
                            var newOffer = new Buisness.Core.DbContext.CustomTripOffer
                            {
                                CreatedAt = DateTime.Now,
                                ParticipentId = participant.ParticipentId,
                                Note = revisedOffer.Note ?? "",
                                OfferPrice = revisedOffer.OfferPrice,
                                TravellerStatus = "Submitted",
                                OperatorStatus = "Pending",
                                TravellerComments = revisedOffer.TravellerComments ?? ""
                            };

                            db.CustomTripOffers.Add(newOffer);
                            // Inserts the new offer and saves the Revised mark together, and gives
                            // the new OfferId for the folder and the attachment rows.
                            db.SaveChanges();

                            long generatedOfferId = newOffer.OfferId;

                            // Process attachments
                            if (revisedOffer.Attachments == null || revisedOffer.Attachments.Count == 0)
                            {
                                // As in SubmitAnOffer, the offer and the Revised mark are already
                                // saved, so this throw depends on the rollback to undo them.
                                throw new InvalidOperationException("At least one attachment is required");
                            }

                            var savedAttachments = new List<DataEntites.Model.CustomTrip.CustomTripOfferAttachmentDTO>();
                            foreach (var attachment in revisedOffer.Attachments)
                            {
                                // Entries that are not HttpPostedFile are skipped without being
                                // counted.
                                if (attachment.AttachmentFile != null && attachment.AttachmentFile is HttpPostedFile postedFile)
                                {
                                    try
                                    {
                                        // Files go into a folder named after the new OfferId, so
                                        // the earlier offer's files are not touched.
                                        var savedAttachment = await SaveOfferAttachment(postedFile, generatedOfferId);

                                        if (savedAttachment != null)
                                        {
                                            var attachmentType = GetAttachmentType(postedFile.FileName);

                                            var attachmentEntity = new Buisness.Core.DbContext.CustomTripOfferAttachment
                                            {
                                                OfferId = generatedOfferId,
                                                FileType = attachmentType,
                                                MimeType = savedAttachment.MimeType ?? "",
                                                FilePath = savedAttachment.AttachmentPath ?? "",
                                                CreatedAt = DateTime.Now,
                                                IsDeleted = false
                                            };

                                            db.CustomTripOfferAttachments.Add(attachmentEntity);
                                            savedAttachments.Add(savedAttachment);
                                        }
                                    }
                                    catch (Exception attachmentEx)
                                    {
                                        // The exception propagates, and the transaction catch
                                        // undoes the new offer and the Revised mark.
                                        throw new InvalidOperationException($"Failed to save attachment '{postedFile.FileName}': {attachmentEx.Message}", attachmentEx);
                                    }
                                }
                            }

                            // When nothing usable was saved, the else branch throws, so the
                            // earlier offer keeps its previous status.
                            if (savedAttachments.Any())
                            {
                                try
                                {
                                    db.SaveChanges();
                                    // Commit is inside this try, so a failed Commit surfaces as a
                                    // save failure and then passes through the rollback.
                                    transaction.Commit();
                                }
                                catch (Exception saveEx)
                                {
                                    throw new InvalidOperationException($"Failed to save attachments to database: {saveEx.Message}", saveEx);
                                }
                            }
                            else
                            {
                                throw new InvalidOperationException("No attachments provided or attachments could not be processed");
                            }

                            var responseData = new
                            {
                                offerId = generatedOfferId,
                                participentId = revisedOffer.ParticipentId
                            };

                            // The participentId echoed in the response comes from the input and
                            // equals participant.ParticipentId, because the lookup matched on it.
                            return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Revised offer created successfully", true, responseData);
                        }
                        catch (Exception ex)
                        {
                            // Rollback plus rethrow, as in the other transactional methods.
                            transaction.Rollback();
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the attachment rules, reaches the caller as this
                // message with success false.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while creating revised offer: {ex.Message}", false);
            }
        }

        /// <summary>
        /// The traveller picks one offer. After the ownership check and the single-acceptance
        /// check, it creates an order, marks the request Accepted, marks the chosen participant
        /// Accepted and the others Rejected, and rejects every other offer on the request. All of
        /// this is committed together.
        /// </summary>
        public async Task<object> AcceptOffer(AcceptOfferDTO acceptOffer, long travellerId)
        {
            try
            {
                using (var db = new Buisness.Core.DbContext.SelriRixEntities())
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        try
                        {
                            // Validate offer exists
                            var offer = db.CustomTripOffers.FirstOrDefault(o => o.OfferId == acceptOffer.OfferId);
                            // A missing offer, participant or request returns before any write.
                            // The transaction is then disposed without Commit.
                            if (offer == null)
                            {
                                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Offer not found", false);
                            }

                            // Validate participant exists
                            var participant = db.CustomTripOfferParticipends.FirstOrDefault(p => p.ParticipentId == offer.ParticipentId);
                            if (participant == null)
                            {
                                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Participant not found", false);
                            }

                            // Validate trip request exists and check if traveller is authorized
                            var tripRequest = db.CustomTripRequests.FirstOrDefault(t => t.ReferenceId == participant.ReqId);
                            if (tripRequest == null)
                            {
                                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Trip request not found", false);
                            }

                            // Only the request's creator may accept. The check follows the same
                            // offer, participant, request chain as ReviseOffer.
                            if (tripRequest.CreatedBy != travellerId)
                            {
                                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("You are not authorized to accept this offer", false);
                            }

                            // The Accepted status of the request is the check that stops a second
                            // order on the same request. It is written in the same transaction as
                            // the order below.
                            if (tripRequest.ReqStatus == "Accepted")
                            {
                                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("An offer for this request has already been accepted", false);
                            }

                            // Create order with placeholder values
                            var order = new Buisness.Core.DbContext.CustomTripOrder
                            {
                                ReqId = participant.ReqId,
                                ParticipentId = participant.ParticipentId,
                                AcceptedOfferId = acceptOffer.OfferId,
                                AcceptedAmount = offer.OfferPrice,
                                OrderStatus = "Pending",
                                PaymentStatus = "Pending",
                                PaymentRef = "", // Placeholder
                                TransectionId = "", // Placeholder
                                CreatedAt = DateTime.Now,
                                UpdatedAt = DateTime.Now,
                                OrderBy = travellerId,
                                OrderTo = participant.OperatorId
                            };

                            // PaymentRef and TransectionId start as empty strings, and both
                            // statuses start as Pending. AcceptedAmount is a copy of the offer's
                            // price at this moment, so a later change to the offer does not change
                            // the order.
                            db.CustomTripOrders.Add(order);
                            // Saving here assigns OrderId for the response. The status updates
                            // below are saved by the later SaveChanges, still inside this
                            // transaction.
                            db.SaveChanges();

                            long generatedOrderId = order.OrderId;

                            // Update trip request status to accepted
                            tripRequest.ReqStatus = "Accepted";

                            // Update participant status to accepted
                            var participants = db.CustomTripOfferParticipends.Where(p => p.ReqId == participant.ReqId).ToList();
                            // Every participant on the request is updated, whatever its previous
                            // status: the chosen one becomes Accepted and all others become
                            // Rejected.
                            foreach (var part in participants)
                            {
                                if (part.ParticipentId == participant.ParticipentId)
                                {
                                    part.Status = "Accepted";
                                }
                                else
                                {
                                    part.Status = "Rejected";
                                }
                            }

                            // Update offer status
                            offer.TravellerStatus = "Accepted";

                            // Update other offers to rejected
                            var otherOffers = db.CustomTripOffers.Where(o => db.CustomTripOfferParticipends.Where(p => p.ReqId == participant.ReqId).Select(p => p.ParticipentId).Contains(o.ParticipentId)).ToList();
                            // otherOffers holds every offer of every participant on this request,
                            // fetched by one query with a subquery on participants. For example,
                            // participant A has offers 10 and 11 and participant B has offer 12.
                            // Accepting 11 leaves 11 Accepted and sets 10 and 12 to Rejected, so
                            // the chosen operator's earlier offers are rejected as well.
                            foreach (var otherOffer in otherOffers)
                            {
                                if (otherOffer.OfferId != acceptOffer.OfferId)
                                {
                                    otherOffer.TravellerStatus = "Rejected";
                                }
                            }

                            // A single SaveChanges writes the request, participant and offer
                            // statuses, and Commit then makes them visible together with the order
                            // saved earlier.
                            db.SaveChanges();
                            transaction.Commit();

                            // Return response
                            var responseData = new
                            {
                                orderId = generatedOrderId,
                                offerId = acceptOffer.OfferId,
                            };

                            // The response returns the new orderId and the accepted offerId.
                            return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Offer accepted successfully", true, responseData);
                        }
                        catch (Exception ex)
                        {
                            // A failure after the order insert also removes the order, because the
                            // rollback covers both saves.
                            transaction.Rollback();
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller gets only the exception message under this prefix. No partial state
                // remains after the rollback.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while accepting offer: {ex.Message}", false);
            }
        }

        /// <summary>
        /// Loads one request and everything attached to it through a single stored procedure that
        /// returns seven result sets. It then checks who may see the request and nests offers under
        /// participants, offer attachments under offers, and request attachments under the request.
        /// </summary>
        public async Task<object> GetCustomTripDetails(long referenceId, long userId)
        {
            try
            {
                using (var db = new Buisness.Core.DbContext.SelriRixEntities())
                {
                    // viewer is null when no user has this id. The broadcast test below reads
                    // viewer?.RoleId, so a missing user just fails that one branch.
                    var viewer = db.Users.Find(userId);
                    // The command runs on the context's own connection. The procedure gets only
                    // @ReferenceId; the caller's id is used for the access test in code, not in
                    // SQL.
                    var command = db.Database.Connection.CreateCommand();
                    command.CommandText = "Get_CustomTrip_Details";
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@ReferenceId", referenceId));

                    // ExecuteReaderAsync needs an open connection. It is opened only when the
                    // context has not left it open already.
                    if (db.Database.Connection.State != ConnectionState.Open)
                    {
                        db.Database.Connection.Open();
                    }

                    // Result sets are read strictly in the order the procedure returns them:
                    // request, request attachments, participants, offers, offer attachments,
                    // order, then tripDetails.Reviews. Each NextResultAsync moves forward by
                    // exactly one set, so any reordering in the procedure needs the same
                    // reordering here.
                    using (var reader = await command.ExecuteReaderAsync())
                    {
                        // Process multiple result sets
                        var tripDetails = new CustomTripDetailsDTO
                        {
                            TripRequest = null,
                            Participants = new List<CustomTripParticipantDetailsDTO>(),
                            Order = null,
                            Reviews = new List<CustomTripReviewDetailsDTO>()
                        };

                        // Temporary lists to hold flat data
                        var tempAttachments = new List<CustomTripReqAttachmentDetailsDTO>();
                        var tempParticipants = new List<CustomTripParticipantDetailsDTO>();
                        var tempOffers = new List<CustomTripOfferDetailsDTO>();
                        var tempOfferAttachments = new List<CustomTripOfferAttachmentDetailsDTO>();

                        // First result set - Trip Request
                        if (reader.HasRows)
                        {
                            // Only the first row is used. The break after it leaves any further
                            // rows of this set unread, and NextResultAsync skips past them.
                            while (await reader.ReadAsync())
                            {
                                // Numeric, date and boolean columns are converted with no NULL
                                // check, so a NULL in one of them makes Convert throw, and the
                                // outer catch returns a failure message. Optional text columns
                                // become empty strings, and OperatorId becomes null.
                                tripDetails.TripRequest = new CustomTripDTO
                                {
                                    ReferenceId = Convert.ToInt64(reader["ReferenceId"]),
                                    Title = Convert.ToString(reader["Title"]),
                                    FromCountry = Convert.ToInt32(reader["FromCountry"]),
                                    FromPlace = Convert.ToInt32(reader["FromPlace"]),
                                    ToCountry = Convert.ToInt32(reader["ToCountry"]),
                                    ToPlace = Convert.ToInt32(reader["ToPlace"]),
                                    StartDate = Convert.ToDateTime(reader["StartDate"]),
                                    EndDate = Convert.ToDateTime(reader["EndDate"]),
                                    Duration = Convert.ToInt32(reader["Duration"]),
                                    NumberOfGuest = Convert.ToInt32(reader["NumberOfGuest"]),
                                    MinBudget = Convert.ToDouble(reader["MinBudget"]),
                                    MaxBudget = Convert.ToDouble(reader["MaxBudget"]),
                                    PreferLanguage = reader["PreferLanguage"] == DBNull.Value ? "" : Convert.ToString(reader["PreferLanguage"]),
                                    TripType = reader["TripType"] == DBNull.Value ? "" : Convert.ToString(reader["TripType"]),
                                    AccomodationType = reader["AccomodationType"] == DBNull.Value ? "" : Convert.ToString(reader["AccomodationType"]),
                                    TransportType = reader["TransportType"] == DBNull.Value ? "" : Convert.ToString(reader["TransportType"]),
                                    Activities = reader["Activities"] == DBNull.Value ? "" : Convert.ToString(reader["Activities"]),
                                    Note = reader["Note"] == DBNull.Value ? "" : Convert.ToString(reader["Note"]),
                                    IsBroadCast = Convert.ToBoolean(reader["IsBroadCast"]),
                                    CreatedBy = Convert.ToInt64(reader["CreatedBy"]),
                                    OperatorId = reader["OperatorId"] == DBNull.Value ? (long?)null : Convert.ToInt64(reader["OperatorId"]),
                                    ReqStatus = Convert.ToString(reader["ReqStatus"]),
                                    Name = Convert.ToString(reader["Name"]),
                                    Phone = Convert.ToString(reader["Phone"]),
                                    EmergencyPhone = reader["EmergencyPhone"] == DBNull.Value ? "" : Convert.ToString(reader["EmergencyPhone"]),
                                    Email = Convert.ToString(reader["Email"]),
                                    CreatedAt = Convert.ToDateTime(reader["CreatedAt"]),
                                    UpdatedAt = Convert.ToDateTime(reader["UpdatedAt"]),
                                    IsDeleted = Convert.ToBoolean(reader["IsDeleted"]),
                                    CustomTripReqAttachments = new List<CustomTripReqAttachmentDTO>()
                                };
                                break;
                            }
                        }

                        // An empty first set means there is no such request. The method returns
                        // before reading the other sets.
                        if (tripDetails.TripRequest == null)
                        {
                            return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("Trip request not found", false);
                        }

                        // Read request attachments
                        if (await reader.NextResultAsync() && reader.HasRows)
                        {
                            while (await reader.ReadAsync())
                            {
                                // Request attachments are kept flat until the access test has
                                // passed.
                                tempAttachments.Add(new CustomTripReqAttachmentDetailsDTO
                                {
                                    Id = Convert.ToInt32(reader["Id"]),
                                    ReqId = Convert.ToInt64(reader["ReqId"]),
                                    FileType = Convert.ToString(reader["FileType"]),
                                    MimeType = Convert.ToString(reader["MimeType"]),
                                    FilePath = Convert.ToString(reader["FilePath"]),
                                    CreatedAt = Convert.ToDateTime(reader["CreatedAt"]),
                                    IsDeleted = Convert.ToBoolean(reader["IsDeleted"])
                                });
                            }
                        }

                        // Read participants
                        if (await reader.NextResultAsync() && reader.HasRows)
                        {
                            // Participants are read before the access test because having a
                            // participant row is one way to pass it.
                            while (await reader.ReadAsync())
                            {
                                tempParticipants.Add(new CustomTripParticipantDetailsDTO
                                {
                                    ParticipentId = Convert.ToInt64(reader["ParticipentId"]),
                                    OperatorId = Convert.ToInt64(reader["OperatorId"]),
                                    ReqId = Convert.ToInt64(reader["ReqId"]),
                                    CreatedAt = Convert.ToDateTime(reader["CreatedAt"]),
                                    Status = Convert.ToString(reader["Status"])
                                });
                            }
                        }

                        // Only the traveller, the operator it is addressed to, an operator with an offer on it, or any operator while it is an open broadcast may see it
                        var request = tripDetails.TripRequest;
                        // This test runs before offers, the order and tripDetails.Reviews are
                        // read, so a refused caller receives none of them. A null OperatorId never
                        // equals userId. For example, once a broadcast request leaves Pending, a
                        // RoleId 3 user with no participant row is refused.
                        if (request.CreatedBy != userId && request.OperatorId != userId && !tempParticipants.Any(p => p.OperatorId == userId)
                            && !(request.IsBroadCast == true && request.ReqStatus == "Pending" && viewer?.RoleId == 3))
                        {
                            // Returning here disposes the reader and the context, and the rest of
                            // the sets are never read.
                            return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject("You are not authorized to view this trip request", false);
                        }

                        // Combine attachments
                        if (tripDetails.TripRequest != null && tripDetails.TripRequest.CustomTripReqAttachments != null)
                        {
                            // The null checks always pass here, because the list was created
                            // together with the request. AttachmentName comes from the stored
                            // path, so it is the GUID file name such as abc.pdf, not the name the
                            // client uploaded. AttachmentSize is set to 0, and UpdatedAt repeats
                            // CreatedAt.
                            foreach (var attachment in tempAttachments)
                            {
                                tripDetails.TripRequest.CustomTripReqAttachments.Add(new CustomTripReqAttachmentDTO
                                {
                                    Id = attachment.Id,
                                    ReferenceId = attachment.ReqId,
                                    AttachmentName = Path.GetFileName(attachment.FilePath),
                                    AttachmentPath = attachment.FilePath,
                                    AttachmentType = attachment.FileType,
                                    AttachmentSize = 0,
                                    MimeType = attachment.MimeType,
                                    CreatedAt = attachment.CreatedAt,
                                    UpdatedAt = attachment.CreatedAt,
                                    IsDeleted = attachment.IsDeleted
                                });
                            }
                        }

                        // Read participant offers
                        if (await reader.NextResultAsync() && reader.HasRows)
                        {
                            while (await reader.ReadAsync())
                            {
                                // Offers are kept in a flat list until the end, when they are
                                // grouped by ParticipentId.
                                tempOffers.Add(new CustomTripOfferDetailsDTO
                                {
                                    OfferId = Convert.ToInt64(reader["OfferId"]),
                                    CreatedAt = Convert.ToDateTime(reader["CreatedAt"]),
                                    ParticipentId = Convert.ToInt64(reader["ParticipentId"]),
                                    Note = Convert.ToString(reader["Note"]),
                                    OfferPrice = Convert.ToDouble(reader["OfferPrice"]),
                                    TravellerStatus = Convert.ToString(reader["TravellerStatus"]),
                                    OperatorStatus = Convert.ToString(reader["OperatorStatus"]),
                                    TravellerComments = reader["TravellerComments"] == DBNull.Value ? "" : Convert.ToString(reader["TravellerComments"])
                                });
                            }
                        }

                        // The fifth set holds the offer attachments for all offers, matched to
                        // their offers later by OfferId.
                        if (await reader.NextResultAsync() && reader.HasRows)
                        {
                            while (await reader.ReadAsync())
                            {
                                tempOfferAttachments.Add(new CustomTripOfferAttachmentDetailsDTO
                                {
                                    Id = Convert.ToInt32(reader["Id"]),
                                    OfferId = Convert.ToInt64(reader["OfferId"]),
                                    FileType = Convert.ToString(reader["FileType"]),
                                    MimeType = Convert.ToString(reader["MimeType"]),
                                    FilePath = Convert.ToString(reader["FilePath"]),
                                    CreatedAt = Convert.ToDateTime(reader["CreatedAt"]),
                                    IsDeleted = Convert.ToBoolean(reader["IsDeleted"])
                                });
                            }
                        }

                        // Read orders
                        if (await reader.NextResultAsync() && reader.HasRows)
                        {
                            while (await reader.ReadAsync())
                            {
                                // Order stays null when this set is empty.
                                tripDetails.Order = new CustomTripOrderDetailsDTO
                                {
                                    OrderId = Convert.ToInt64(reader["OrderId"]),
                                    ReqId = Convert.ToInt64(reader["ReqId"]),
                                    ParticipentId = Convert.ToInt64(reader["ParticipentId"]),
                                    AcceptedOfferId = Convert.ToInt64(reader["AcceptedOfferId"]),
                                    AcceptedAmount = Convert.ToDouble(reader["AcceptedAmount"]),
                                    OrderStatus = Convert.ToString(reader["OrderStatus"]),
                                    PaymentStatus = Convert.ToString(reader["PaymentStatus"]),
                                    PaymentRef = reader["PaymentRef"] == DBNull.Value ? "" : Convert.ToString(reader["PaymentRef"]),
                                    TransectionId = reader["TransectionId"] == DBNull.Value ? "" : Convert.ToString(reader["TransectionId"]),
                                    CreatedAt = Convert.ToDateTime(reader["CreatedAt"]),
                                    UpdatedAt = Convert.ToDateTime(reader["UpdatedAt"]),
                                    OrderBy = Convert.ToInt64(reader["OrderBy"]),
                                    OrderTo = Convert.ToInt64(reader["OrderTo"])
                                };
                                // Only the first order row is kept; any further rows of this set
                                // are ignored.
                                break;
                            }
                        }

                        // Read reviews
                        if (await reader.NextResultAsync() && reader.HasRows)
                        {
                            while (await reader.ReadAsync())
                            {
                                // Every row of this last set is added to tripDetails.Reviews, with
                                // null text columns turned into empty strings.
                                tripDetails.Reviews.Add(new CustomTripReviewDetailsDTO
                                {
                                    Id = Convert.ToInt32(reader["Id"]),
                                    Reviews = reader["Reviews"] == DBNull.Value ? "" : Convert.ToString(reader["Reviews"]),
                                    Stars = Convert.ToInt32(reader["Stars"]),
                                    CreatedDate = Convert.ToDateTime(reader["CreatedDate"]),
                                    UId = Convert.ToInt64(reader["UId"]),
                                    OperatorId = Convert.ToInt64(reader["OperatorId"]),
                                    TId = Convert.ToInt64(reader["TId"]),
                                    Status = Convert.ToString(reader["Status"]),
                                    IsActive = Convert.ToBoolean(reader["IsActive"]),
                                    Comment = reader["Comment"] == DBNull.Value ? "" : Convert.ToString(reader["Comment"]),
                                    IsAdminReviewd = Convert.ToBoolean(reader["IsAdminReviewd"])
                                });
                            }
                        }

                        // Combine participants with their offers
                        foreach (var participant in tempParticipants)
                        {
                            // Each participant gets the offers whose ParticipentId matches, and
                            // each of those offers gets the attachments whose OfferId matches. An
                            // offer or attachment with no matching parent is left out of the
                            // response.
                            participant.Offers = new List<CustomTripOfferDetailsDTO>();
                            var participantOffers = tempOffers.Where(o => o.ParticipentId == participant.ParticipentId).ToList();
                            foreach (var offer in participantOffers)
                            {
                                offer.OfferAttachments = new List<CustomTripOfferAttachmentDetailsDTO>();
                                // A linear scan per offer. For a handful of offers per request,
                                // this is simpler than building a lookup.
                                var offerAttachments = tempOfferAttachments.Where(oa => oa.OfferId == offer.OfferId).ToList();
                                offer.OfferAttachments.AddRange(offerAttachments);
                                participant.Offers.Add(offer);
                            }
                        }

                        // Participants are added only after their offers are attached, so every
                        // returned participant has a non-null Offers list.
                        tripDetails.Participants.AddRange(tempParticipants);

                        // The nested DTO is serialized as the success payload.
                        return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Trip details retrieved successfully", true, tripDetails);
                    }
                }
            }
            catch (Exception ex)
            {
                // Conversion errors, SQL errors and connection errors all end here as a failure
                // message.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while retrieving trip details: {ex.Message}", false);
            }
        }

        /// <summary>
        /// Lists one traveller's requests through a stored procedure, with an optional status
        /// filter. The filter is passed to SQL, not applied here.
        /// </summary>
        public async Task<object> GetMyCustomTripRequests(long travellerId, string status = null)
        {
            try
            {
                // Create SQL parameters
                // Always pass status parameter, use DBNull.Value when null to avoid parameter count mismatch
                var travellerIdParam = new SqlParameter("TravellerId", SqlDbType.BigInt) { Value = travellerId };
                // The status parameter holds at most 50 characters. A null status is sent as
                // DBNull.Value, so both parameters named in the exec text are always present.
                var statusParam = new SqlParameter("Status", SqlDbType.NVarChar, 50) { Value = status ?? (object)DBNull.Value };

                // Call stored procedure with appropriate parameters
                var customTripRequests = SpRepository<CustomTripDTO>.GetListWithStoreProcedure("exec Get_My_CustomTrip_Requests @TravellerId, @Status", travellerIdParam, statusParam);

                // No rows still counts as success and returns an empty list.
                // GetNewCustomTripRequest instead returns no data object in that case.
                if (customTripRequests != null && customTripRequests.Any())
                {
                    return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Trip requests retrieved successfully", true, customTripRequests);
                }
                else
                {
                    return Utilties.Genral.ObjectSerilization.GetSerilizedObject("No trip requests found", true, new List<CustomTripDTO>());
                }
            }
            catch (Exception ex)
            {
                // This failure message also includes the inner exception's message, or nothing
                // after "Inner:" when there is no inner exception.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while retrieving trip requests: {ex.Message} | Inner: {ex.InnerException?.Message}", false);
            }
        }

        /// <summary>
        /// A paged listing of all requests, newest first. It is built as one query on the shared
        /// context and takes two database round trips: a count, then one page.
        /// </summary>
        public async Task<object> GetAllCustomTripRequests(int pageNo = 1, int pageSize = 10, string status = null)
        {
            // Every outcome is a serialized response. pageNo and pageSize are used exactly as
            // given, so a pageNo below 1 produces a negative skip.
            try
            {
                // The query runs only when Count and ToList execute it. Both run through Task.Run,
                // so the database work happens on a pool thread using the shared context.
                // OrderByDescending on CreatedAt comes before Skip because LINQ to Entities needs
                // a defined order before it can page.
                var query = db.CustomTripRequests.AsQueryable();

                // Apply status filter if provided
                if (!string.IsNullOrEmpty(status))
                {
                    // A null or empty status means no status filter. The IsDeleted filter that
                    // follows applies in every case, so soft-deleted requests neither appear in
                    // Data nor count toward TotalCount.
                    query = query.Where(x => x.ReqStatus == status);
                }

                // Exclude deleted requests
                query = query.Where(x => !x.IsDeleted);

                // Get total count
                var totalCount = await Task.Run(() => query.Count());

                // Calculate pagination
                var skip = (pageNo - 1) * pageSize;

                // Get requests with related data
                var requests = await Task.Run(() => query
                    .OrderByDescending(x => x.CreatedAt)
                    .Skip(skip)
                    .Take(pageSize)
                    .Select(x => new
                    {
                        ReferenceId = x.ReferenceId,
                        Title = x.Title,
                        Name = x.Name,
                        Email = x.Email,
                        Phone = x.Phone,
                        FromCountry = x.FromCountry,
                        FromPlace = x.FromPlace,
                        ToCountry = x.ToCountry,
                        ToPlace = x.ToPlace,
                        StartDate = x.StartDate,
                        EndDate = x.EndDate,
                        Duration = x.Duration,
                        NumberOfGuest = x.NumberOfGuest,
                        MinBudget = x.MinBudget,
                        MaxBudget = x.MaxBudget,
                        ReqStatus = x.ReqStatus,
                        CreatedAt = x.CreatedAt,
                        UpdatedAt = x.UpdatedAt,
                        TravellerName = x.User != null ? x.User.FullName : "Unknown",
                        OperatorName = x.User1 != null ? x.User1.FullName : "Not Assigned",
                        FromPlaceName = x.VisitPlace != null ? x.VisitPlace.Place : "Unknown",
                        ToPlaceName = x.VisitPlace1 != null ? x.VisitPlace1.Place : "Unknown"
                    })
                    .ToList());

                // Prepare response
                var response = new
                {
                    Data = requests,
                    TotalCount = totalCount,
                    PageNo = pageNo,
                    PageSize = pageSize,
                    TotalPages = (int)Math.Ceiling((double)totalCount / pageSize)
                };

                // Example: 25 matching rows with pageNo 3 and pageSize 10 skip 20 rows, return
                // rows 21 to 25 and report TotalPages = ceil(25 / 10.0) = 3. Zero rows give 0
                // pages. In the projection, the null checks on User, User1, VisitPlace and
                // VisitPlace1 become part of the SQL. A request with no linked User1 shows "Not
                // Assigned", and a missing place shows "Unknown".
                return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Custom trip requests retrieved successfully", true, response);
            }
            catch (Exception ex)
            {
                // Query or translation errors end as a failure message with this prefix.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while retrieving custom trip requests: {ex.Message}", false);
            }
        }

        /// <summary>
        /// Uses the same paging pattern for orders, but without a deleted-row filter. Each row
        /// carries nested request, traveller and operator objects, each of which is null when its
        /// link is missing.
        /// </summary>
        public async Task<object> GetAllOrders(int pageNo = 1, int pageSize = 10, string orderStatus = null)
        {
            try
            {
                // Runs on the shared context. The filter compares OrderStatus exactly, so
                // "Pending", the status written by AcceptOffer, must match the stored spelling.
                var query = db.CustomTripOrders.AsQueryable();

                // Apply order status filter if provided
                if (!string.IsNullOrEmpty(orderStatus))
                {
                    // A null or empty orderStatus returns orders of every status.
                    query = query.Where(x => x.OrderStatus == orderStatus);
                }

                // Get total count
                var totalCount = await Task.Run(() => query.Count());

                // Calculate pagination
                var skip = (pageNo - 1) * pageSize;

                // Get orders with related data
                var orders = await Task.Run(() => query
                    .OrderByDescending(x => x.CreatedAt)
                    .Skip(skip)
                    .Take(pageSize)
                    .Select(x => new
                    {
                        OrderId = x.OrderId,
                        ReqId = x.ReqId,
                        ParticipentId = x.ParticipentId,
                        AcceptedOfferId = x.AcceptedOfferId,
                        AcceptedAmount = x.AcceptedAmount,
                        OrderStatus = x.OrderStatus,
                        PaymentStatus = x.PaymentStatus,
                        PaymentRef = x.PaymentRef,
                        TransectionId = x.TransectionId,
                        CreatedAt = x.CreatedAt,
                        UpdatedAt = x.UpdatedAt,
                        OrderBy = x.OrderBy,
                        OrderTo = x.OrderTo,
                        TripRequest = x.CustomTripRequest != null ? new
                        {
                            Title = x.CustomTripRequest.Title,
                            Name = x.CustomTripRequest.Name,
                            Email = x.CustomTripRequest.Email,
                            Phone = x.CustomTripRequest.Phone,
                            FromCountry = x.CustomTripRequest.FromCountry,
                            ToCountry = x.CustomTripRequest.ToCountry,
                            StartDate = x.CustomTripRequest.StartDate,
                            EndDate = x.CustomTripRequest.EndDate,
                            Duration = x.CustomTripRequest.Duration,
                            NumberOfGuest = x.CustomTripRequest.NumberOfGuest
                        } : null,
                        Traveller = x.User != null ? new
                        {
                            Id = x.User.Id,
                            FullName = x.User.FullName,
                            Email = x.User.Email,
                            PhoneNumber = x.User.PhoneNumber
                        } : null,
                        Operator = x.User1 != null ? new
                        {
                            Id = x.User1.Id,
                            FullName = x.User1.FullName,
                            Email = x.User1.Email,
                            PhoneNumber = x.User1.PhoneNumber
                        } : null
                    })
                    .ToList());

                // Prepare response
                var response = new
                {
                    Data = orders,
                    TotalCount = totalCount,
                    PageNo = pageNo,
                    PageSize = pageSize,
                    TotalPages = (int)Math.Ceiling((double)totalCount / pageSize)
                };

                // Example: 4 orders with pageNo 1 and pageSize 10 return all 4 rows and TotalPages
                // = ceil(4 / 10.0) = 1. Rows are sorted newest first by CreatedAt before paging.
                return Utilties.Genral.ObjectSerilization.GetSerilizedObject("Orders retrieved successfully", true, response);
            }
            catch (Exception ex)
            {
                // Failures become a serialized message with success false.
                return Utilties.Genral.ObjectSerilization.GetSerilizedWithoutObject($"An error occurred while retrieving orders: {ex.Message}", false);
            }
        }
    }
}
