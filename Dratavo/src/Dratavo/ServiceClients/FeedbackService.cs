using Dratavo.ServiceClients;
using Dratavo.ServiceClients.Contracts;


namespace Dratavo.ServiceClients
{
    /// <summary>
    /// Feedback service.
    /// </summary>
    public class FeedbackService : BaseWebServiceClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackService"/> class.
        /// </summary>
        /// <param name="url">URL.</param>
        public FeedbackService (string url)
            : base(url)
        {
        }

        /// <summary>
        /// Report the specified feedback.
        /// </summary>
        /// <param name="feedback">Feedback.</param>
        public ServiceResponse Report (Feedback feedback)
        {
            return Post ("feedback", feedback);
        }
    }
}
