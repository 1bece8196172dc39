using System;
using Dratavo.Friends.Enums;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	#region Join Enums
	/// <summary>
	/// Indicates whether the sign-on process succeeded or failed
	/// </summary>
	public enum JoinStatus 
	{
		/// <summary>
		/// Sign-on was successful
		/// </summary>
		Successful = 1,

		/// <summary>
		/// Sign on failed to an unhandled exception
		/// </summary>
		FailedUnhandledException,

		/// <summary>
		/// Sign on failed to an invalid client version being detected
		/// </summary>
		InvalidClientVersion,

		/// <summary>
		/// Sign on failed to an invalid session id
		/// </summary>
		InvalidSessionID,

		/// <summary>
		/// Sign on failed to a timeout
		/// </summary>
		Timeout,
		
		/// <summary>
		/// Sign on failed because your account has been throttled
		/// </summary>
		Throttled,
	}
	#endregion

	/// <summary>
	/// Sent by the Friends Service to indicate the results of a client's attempt to join ChatManager Online 
	/// Services
	/// </summary>
	[ProtoContract]
	public class JoinResponse : Contract<JoinResponse>
	{
		/// <summary>
		/// Gets or sets the status of the join request
		/// </summary>
		[ProtoMember(1)]
		public JoinStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the current time of the server
		/// </summary>
		[ProtoMember(2)]
		public DateTime ServerTime { get; set; }

		/// <summary>
		/// Gets or sets the clients' encrypted session key
		/// </summary>
		[ProtoMember(3)]
		public byte[] EncryptedSessionKey { get; set; }
	}
}
