namespace Dratavo.Voice.Service.Responses
{
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="GetVoiceSessionResponse", Namespace="http://schemas.datacontract.org/2004/07/Dratavo.Voice.Service.Responses")]
	public class GetVoiceSessionResponse : object
	{
		private System.Nullable<long> AutoMatchKeyField;
		
		private string CreatorNameField;
		
		private System.Nullable<int> GameIDField;
		
		private int HostIDField;
		
		private string HostNameField;
		
		private string IPAddressField;
		
		private string InstanceCodeField;
		
		private string InviteUrlField;
		
		private bool IsAutoMatchField;
		
		private int PortField;
		
		private string RegionNameField;
		
		private GetVoiceSessionStatus StatusField;
		
		private string StatusMessageField;
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Nullable<long> AutoMatchKey {
			get {
				return this.AutoMatchKeyField;
			}
			set {
				this.AutoMatchKeyField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string CreatorName {
			get {
				return this.CreatorNameField;
			}
			set {
				this.CreatorNameField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Nullable<int> GameID {
			get {
				return this.GameIDField;
			}
			set {
				this.GameIDField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int HostID {
			get {
				return this.HostIDField;
			}
			set {
				this.HostIDField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string HostName {
			get {
				return this.HostNameField;
			}
			set {
				this.HostNameField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string IPAddress {
			get {
				return this.IPAddressField;
			}
			set {
				this.IPAddressField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string InstanceCode {
			get {
				return this.InstanceCodeField;
			}
			set {
				this.InstanceCodeField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string InviteUrl {
			get {
				return this.InviteUrlField;
			}
			set {
				this.InviteUrlField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool IsAutoMatch {
			get {
				return this.IsAutoMatchField;
			}
			set {
				this.IsAutoMatchField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Port {
			get {
				return this.PortField;
			}
			set {
				this.PortField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string RegionName {
			get {
				return this.RegionNameField;
			}
			set {
				this.RegionNameField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public GetVoiceSessionStatus Status {
			get {
				return this.StatusField;
			}
			set {
				this.StatusField = value;
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string StatusMessage {
			get {
				return this.StatusMessageField;
			}
			set {
				this.StatusMessageField = value;
			}
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="GetVoiceSessionStatus", Namespace="http://schemas.datacontract.org/2004/07/Dratavo.Voice.Service.Responses")]
	public enum GetVoiceSessionStatus : int {
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Successful = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		NotFound = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Error = 3,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		IncompatibleClient = 4,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Throttled = 5,
	}
}
