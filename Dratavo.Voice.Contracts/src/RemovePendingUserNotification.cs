/*
 * Protobuf message naming which pending user to drop by ID and why, as a RemovePendingUserReason
 * value from 0 to 3.
 */
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class RemovePendingUserNotification : Contract<RemovePendingUserNotification>
    {
        [ProtoMember(1)]
        public int UserID { get; set; }

        [ProtoMember(2)]
        public RemovePendingUserReason Reason { get; set; }
    }
}
