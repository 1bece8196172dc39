namespace Dratavo.Voice.Service.Requests
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="GetVoiceSessionRequest", Namespace="http://schemas.datacontract.org/2004/07/Dratavo.Voice.Service.Requests")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	public class GetVoiceSessionRequest : object
	{
		private string ClientVersionField;
		
		private string InviteCodeField;
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string ClientVersion {
			get {
				return this.ClientVersionField;
			}
			set {
				this.ClientVersionField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string InviteCode {
			get {
				return this.InviteCodeField;
			}
			set {
				this.InviteCodeField = value;
			}
		}
	}
}
