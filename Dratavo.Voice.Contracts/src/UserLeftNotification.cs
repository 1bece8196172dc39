/*
 * Protobuf message announcing by ID alone that a user left, with a timestamp, unlike the join
 * notice's full member record.
 */
using System;
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class UserLeftNotification : Contract<UserLeftNotification>
    {
        [ProtoMember(1)]
        public int UserID { get; set; }

        [ProtoMember(2)]
        public DateTime Timestamp { get; set; }
    }
}
