using System;

namespace Dratavo.ClientService.Models
{
	public enum UsageProfilePlatform
	{
		Unknown,
		Android
	}

	public enum ClientPlatform
	{
		Unknown,
		Android
	}

	public enum UserAbuseReportReason
	{
		Unknown,
		Profane,
		Advertising,
		Threats,
		PersonalInformationRequest
	}

	public enum UserAbuseReportRequestStatus
	{
		Unknown,
		Success,
		Error
	}

	/// <summary>
	/// The client's usage profile, saved once a user has signed in.
	/// </summary>
	public class UsageProfile
	{
		public int UserID { get; set; }
		public string ClientVersion { get; set; }
		public UsageProfilePlatform Platform { get; set; }
		public string OperatingSystemPlatform { get; set; }
		public string OperatingSystemVersion { get; set; }
		public DateTime Timestamp { get; set; }
	}

	/// <summary>
	/// A report of one user's abuse, made by the signed-in user.
	/// </summary>
	public class UserAbuseReportRequest
	{
		public int ReportedUserID { get; set; }
		public UserAbuseReportReason Reason { get; set; }
		public string ReportDescription { get; set; }
		public ClientPlatform ReportingUserPlatform { get; set; }
	}

	public class UserAbuseReportResponse
	{
		public UserAbuseReportRequestStatus Status { get; set; }
	}
}
