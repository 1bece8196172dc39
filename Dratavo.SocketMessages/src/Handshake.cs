using ProtoBuf;

namespace Dratavo.SocketMessages
{
	[ProtoContract]
	public class Handshake : Contract<Handshake>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Handshake" /> class.
		/// </summary>
		public Handshake()
		{
			this.Signal = true;
		}

		/// <summary>
		/// Gets or sets a signalling flag indicating that the initial handshake is ready.
		/// </summary>
		[ProtoMember(1)]
		public bool Signal { get; set; }
	}
}
