using ProtoBuf;

namespace Dratavo.SocketMessages
{
	[ProtoContract]
	public class ConnectContract : Contract<ConnectContract>
	{
		/// <summary>
		/// Gets or sets the session ID the client wants to connect to.
		/// </summary>
		[ProtoMember(1)]
		public string SessionID { get; set; }
	}
}
