using ProtoBuf;

namespace Dratavo.ServiceClients.Contracts
{
    /// <summary>
    /// A poll that matches the filter and contains the poll and the appropriate group details.
    /// </summary>
    public class PublicActivePollContract
    {
        public PublicActivePollContract()
        {
        }

        /// <summary>
        /// The group details about the poll
        /// </summary>
        public GroupNotification Group { get; set; }
        public GroupPollNotification Poll { get; set; }
        /// <summary>
        /// An array contianing the value of the vote matching the index of each PollResponseOption.Value.
        /// </summary>
        public int[] MyVotes { get; set; }
    }
}
