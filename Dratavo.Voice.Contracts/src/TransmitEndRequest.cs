/*
 * Protobuf request with one field, Signal, which the constructor sets to true so that it differs
 * from the default false.
 */
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Voice.Contracts
{
    [ProtoContract]
    public class TransmitEndRequest : Contract<TransmitEndRequest>
    {
        public TransmitEndRequest()
        {
            Signal = true;
        }

        [ProtoMember(1)]
        public bool Signal { get; set; }
    }
}
