/*
 * Protobuf message announcing that a session's VoiceInstanceType changed to the given value.
 */
using Dratavo.SocketMessages;
using Dratavo.Voice.Enums;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class VoiceInstanceChangedNotification : Contract<VoiceInstanceChangedNotification>
    {
        [ProtoMember(1)]
        public VoiceInstanceType NewType { get; set; }
    }
}
