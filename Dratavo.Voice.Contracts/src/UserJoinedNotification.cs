/*
 * Protobuf message announcing one new session member as a full VoiceSessionMember record, along
 * with the time of the event.
 */
using System;
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class UserJoinedNotification : Contract<UserJoinedNotification>
    {
        [ProtoMember(1)]
        public VoiceSessionMember User { get; set; }

        [ProtoMember(2)]
        public DateTime Timestamp { get; set; }
    }
}
