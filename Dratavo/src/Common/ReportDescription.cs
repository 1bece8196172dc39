using Newtonsoft.Json;

namespace Common
{
	/// <summary>What a user abuse report says: the reporter's message and where in the app it was made.</summary>
	public class ReportDescription
	{
		public ReportDescription (string message, string extra)
		{
			Message = message;
			Extra = extra;
		}

		public string Message { get; }
		public string Extra { get; }

		public string ToJson () => JsonConvert.SerializeObject (this);
	}
}
