using System;
using Dratavo.Friends.Enums;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;
using System.Security.Authentication;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the client to the Friends Service to log into ChatManager Online services
	/// to make its user available online.
	/// </summary>
	[ProtoContract]
	public class JoinRequest : Contract<JoinRequest>
	{
		/// <summary>
		/// Gets or sets the unique ID of the user attempting to join the service.
		/// </summary>
		[ProtoMember(1)]
		public Int32 UserID { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier of this client's hardware that is currently in 
		/// SGN.
		/// </summary>
		[ProtoMember(2)]
		public String MachineKey { get; set; }

		/// <summary>
		/// Gets or sets the unique identifier of the session created when the
		/// sessions were successfully validated against the controller server.
		/// </summary>
		[ProtoMember(3)]
		public String SessionID { get; set; }

		/// <summary>
		/// Gets or sets the status the client wishes to log in as.
		/// </summary>
		[ProtoMember(4)]
		public UserConnectionStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the version of the client.
		/// </summary>
		[ProtoMember(5)]
		public String ClientVersion { get; set; }

		/// <summary>
		/// Gets or sets the client's public key for encryption of account specific data.
		/// </summary>
		[ProtoMember(6)]
		public byte[] PublicKey { get; set; }

		[ProtoMember(7)]
		public CipherAlgorithmType CipherAlgorithm { get; set; }

		[ProtoMember(8)]
		public int CipherStrength { get; set; }

	}
}
