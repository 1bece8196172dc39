/*
 * Protobuf value naming an audio codec and its packet length in milliseconds, used here only as a
 * nested field of JoinSessionRequest and VoiceSessionMember.
 */
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class CodecInfo
    {
        [ProtoMember(1)]
        public string Name { get; set; }

        [ProtoMember(2)]
        public uint PacketMilliseconds { get; set; }
    }
}
