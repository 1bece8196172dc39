/*
 * A protobuf-serialized contract whose only field is a raw byte payload.
 */
using ProtoBuf;

namespace Dratavo.SocketMessages
{
	[ProtoContract]
	public class TestContract : Contract<TestContract>
	{
		[ProtoMember(1)]
		public byte[] Message { get; set; }
	}
}
