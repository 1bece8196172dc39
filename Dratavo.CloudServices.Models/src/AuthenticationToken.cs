using System;
using System.Runtime.Serialization;

namespace Dratavo.CloudServices.Models
{
	/// <summary>
	/// Wrapper to encompass an authentication token for cloud services APIs.
	/// </summary>
	[DataContract(Namespace = "urn:Dratavo.FriendsService:v1")]
	public sealed class AuthenticationToken
	{
		/// <summary>
		/// The User ID of the user being authenticated for the token request.
		/// </summary>
		[DataMember]
		public Int32 UserID { get; set; }
		/// <summary>
		/// The key token as defined for the user's connection with the given API key.
		/// </summary>
		[DataMember]
		public String Token { get; set; }
		/// <summary>
		/// The API key that was included in the request for the token.
		/// </summary>
		[DataMember]
		public String ApiKey { get; set; }
	}
}
