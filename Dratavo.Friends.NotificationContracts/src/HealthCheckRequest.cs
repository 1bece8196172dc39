using ProtoBuf;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the health check system to validate the health of a Friends Service
	/// </summary>
	[ProtoContract]
	public class HealthCheckRequest : Contract<HealthCheckRequest>
	{
		/// <summary>
		/// Gets or sets the shared secret API key
		/// </summary>
		[ProtoMember(1)]
		public string ApiKey { get; set; }

		/// <summary>
		/// Gets or sets the hostname of the requesting machine
		/// </summary>
		[ProtoMember(2)]
		public string MachineName { get; set; }
	}
}
