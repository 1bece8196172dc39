/*
 * Protobuf message giving a host name, an IP address as a string and a port, plus an optional
 * access token that is left off the wire when null.
 */
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class FailoverNotification : Contract<FailoverNotification>
    {
        [ProtoMember(1)]
        public string HostName { get; set; }

        [ProtoMember(2)]
        public string IPAddress { get; set; }

        [ProtoMember(3)]
        public int Port { get; set; }

        [ProtoMember(4)]
        public long? AccessToken { get; set; }
    }
}
