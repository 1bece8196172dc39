/*
 * Protobuf reply to a JoinSessionRequest: a status, the caller's client ID and user ID, the
 * current members and pending users, the session type and a timestamp.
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
    public class JoinSessionResponse : Contract<JoinSessionResponse>
    {
        [ProtoMember(1)]
        public int ClientID { get; set; }

        [ProtoMember(2)]
        public VoiceSessionMember[] Users { get; set; }

        [ProtoMember(3)]
        public JoinSessionStatus Status { get; set; }

        [ProtoMember(4)]
        public int CurrentUserID { get; set; }

        [ProtoMember(5)]
        public VoiceInstanceType Type { get; set; }

        [ProtoMember(6)]
        public PendingUser[] PendingUsers { get; set; }
                
        [ProtoMember(7)]
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// Starting at 1 numbers the rest in order, so SessionNotFound is 5, Throttled 8 and Forbidden
    /// 9, and inserting a value mid-list would renumber every later one on the wire.
    /// </summary>
    public enum JoinSessionStatus
    {
        Successful = 1,
        FailedNameAlreadyTaken,
        FailedUnhandledException,
        InvalidClientVersion,
        SessionNotFound,
        FailedSessionFull,
        Timeout,
        Throttled,
        Forbidden
    }
}
