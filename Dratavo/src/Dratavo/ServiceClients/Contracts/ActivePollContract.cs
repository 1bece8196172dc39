using ProtoBuf;

namespace Dratavo.ServiceClients.Contracts
{
    /// <summary>
    /// A poll containing the current vote totals that a user is authorized to view and an array of votes that correspond to the users current vote.
    /// </summary>
    public class ActivePollContract
    {
        public ActivePollContract()
        {
        }

        public GroupPollNotification Poll { get; set; }
        /// <summary>
        /// An array contianing the value of the vote matching the index of each PollResponseOption.Value.
        /// </summary>
        public int[] MyVotes { get; set; }
    }
}
