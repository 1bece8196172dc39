/*
 * Protobuf reply listing a session's connected members and pending users, together with the
 * session's VoiceInstanceType and a timestamp.
 */
using System;
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using Dratavo.Voice.Enums;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class GetUsersResponse : Contract<GetUsersResponse>
    {
        [ProtoMember(1)]
        public VoiceSessionMember[] Users { get; set; }

        /// <summary>
        /// Field 2 carries the enum's integer value, 1 to 5 for the defined kinds.
        /// </summary>
        [ProtoMember(2)]
        public VoiceInstanceType SessionType { get; set; }

        [ProtoMember(3)]
        public PendingUser[] PendingUsers { get; set; }

        [ProtoMember(4)]
        public DateTime Timestamp { get; set; }
    }
}
