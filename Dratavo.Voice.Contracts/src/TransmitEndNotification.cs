/*
 * Protobuf message whose only field is the client ID whose transmission ended.
 */
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class TransmitEndNotification : Contract<TransmitEndNotification>
    {
        [ProtoMember(1)]
        public int ClientID { get; set; }
    }
}
