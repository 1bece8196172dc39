/*
 * Holds one link-change notice as two settable values: the kind of change and the linked community
 * it concerns. Neither value is required or validated, so a fresh instance keeps each type's
 * default until a setter runs.
 */
namespace Dratavo.ServiceClients.Contracts
{
	using System.Diagnostics;

	public class ExternalCommunityLinkChangedNotification
	{ // class .\ServiceClients.Contracts.ExternalCommunityLinkChangedNotification

		/// <summary>
		/// The fields are hidden from the debugger so that its views list each value only once,
		/// through the matching property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ExternalCommunityLinkChangeType changeType;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ExternalCommunityLinkContract community;

		public ExternalCommunityLinkChangeType ChangeType
		{ // property .ChangeType
			get
			{
				ExternalCommunityLinkChangeType result;
				result = changeType;
				return result;
			}
			set
			{
				changeType = value;
			}
		} // end of property .ChangeType

		public ExternalCommunityLinkContract Community
		{ // property .Community
			get
			{
				ExternalCommunityLinkContract result;
				result = community;
				return result;
			}
			set
			{
				community = value;
			}
		} // end of property .Community

	} // end of class .ServiceClients.Contracts.ExternalCommunityLinkChangedNotification

} // end of .namespace Dratavo.ServiceClients.Contracts
