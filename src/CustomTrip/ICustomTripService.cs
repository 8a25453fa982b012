/*
 * Contract for the custom trip flow between travellers and operators. A traveller creates a
 * request, operators submit offers, and the traveller asks for a revision or accepts. Operators
 * answer revisions with revised offers. Each call is asynchronous and takes the acting user's id,
 * and the admin listings page with defaults of page 1 and size 10.
 */
using DataEntites.Model.CustomTrip;
using System.Threading.Tasks;

namespace Buisness.Core.CustomTrip
{
    public interface ICustomTripService
    {
        Task<object> CreateCustomTripRequest(CustomTripDTO trip, long id);
        Task<object> GetNewCustomTripRequest(long userId);
        Task<object> SubmitAnOffer(SubmitOfferDTO offer, long operatorId);
        Task<object> ReviseOffer(ReviseOfferDTO reviseOffer, long travellerId);
        Task<object> CreateRevisedOffer(CreateRevisedOfferDTO revisedOffer, long operatorId);
        Task<object> AcceptOffer(AcceptOfferDTO acceptOffer, long travellerId);
        Task<object> GetCustomTripDetails(long referenceId, long userId);
        Task<object> GetMyCustomTripRequests(long travellerId, string status = null);
        Task<object> GetAllCustomTripRequests(int pageNo = 1, int pageSize = 10, string status = null);
        Task<object> GetAllOrders(int pageNo = 1, int pageSize = 10, string orderStatus = null);
    }
}
