/*
 * Protobuf message reporting that one user was disconnected, naming both the affected and the
 * initiating user's IDs, a reason and a timestamp.
 */
using System;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class UserDisconnectNotification : Contract<UserDisconnectNotification>
    {
        [ProtoMember(1)]
        public int AffectedUserID { get; set; }

        [ProtoMember(2)]
        public int InitiatingUserID { get; set; }

        [ProtoMember(3)]
        public UserDisconnectReason Reason { get; set; }

        [ProtoMember(4)]
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// No explicit start, so Kicked is 0 and LeftGroup is 4.
    /// </summary>
    public enum UserDisconnectReason
    {
        Kicked,
        Duplicate,
        CallEnded,
        NoAnswer,
        LeftGroup
    }
}
