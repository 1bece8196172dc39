/*
 * Protobuf record of a pending user by ID, name and avatar, plus the reasons such a user is
 * removed.
 */
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class PendingUser : Contract<PendingUser>
    {
        [ProtoMember(1)]
        public int UserID { get; set; }

        [ProtoMember(2)]
        public string DisplayName { get; set; }

        [ProtoMember(3)]
        public string AvatarUrl { get; set; }
    }

    /// <summary>
    /// No explicit start, so Declined is 0 and LeftGroup is 3.
    /// </summary>
    public enum RemovePendingUserReason
    {
        Declined,
        NoAnswer,
        Kicked,
        LeftGroup
    }
}
