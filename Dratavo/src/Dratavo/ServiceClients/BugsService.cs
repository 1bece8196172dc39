using Dratavo.ServiceClients;
using Dratavo.ServiceClients.Contracts;


namespace Dratavo.ServiceClients
{
    /// <summary>
    /// Bugs service.
    /// </summary>
    public class BugsService : BaseWebServiceClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BugsService"/> class.
        /// </summary>
        /// <param name="url">URL.</param>
        public BugsService (string url)
            : base(url)
        {
        }

        /// <summary>
        /// Report the specified bug.
        /// </summary>
        /// <param name="report">Report.</param>
        public ServiceResponse Report (BugReport report)
        {
            return Post ("bugs", report);
        }
    }
}
