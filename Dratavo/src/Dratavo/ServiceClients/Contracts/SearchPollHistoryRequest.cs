using System.Linq;
using ProtoBuf;

namespace Dratavo.ServiceClients.Contracts
{
    /// <summary>
    /// This class represents a paging request
    /// </summary>
    public class SearchPollHistoryRequest
    {
        public SearchPollHistoryRequest()
        {
        }

        /// <summary>
        /// The number of Polls to return from the request.
        /// </summary>
        public int? PageSize { get; set; }
        /// <summary>
        /// The page number to return where page number is the PageSize multiplied by the offset Page number*PageSize.
        /// </summary>
        public int? PageNumber { get; set; }
    }
}
