/*
 * Describes one member in a group event: their numeric ID and name, the role they hold by ID and
 * name, and, for a removal, the reason and message. All values are plain stored fields, with no
 * checks and no links between them.
 */
namespace Dratavo.ServiceClients.Contracts
{
	using System;
	using System.Diagnostics;

	public class GroupEventUserContract
	{ // class .\ServiceClients.Contracts.GroupEventUserContract

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int userID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String username;

		/// <summary>
		/// RoleID and RoleName are set separately and can disagree; zero is only the int default,
		/// not a value this code checks.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int roleID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String roleName;

		/// <summary>
		/// The reason is nullable so that "no reason" stays distinct from every enum value,
		/// including the one at zero; a fresh instance reads null here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupMemberRemovedReason? removedReason;

		/// <summary>
		/// The message is stored independently of RemovedReason, so nothing stops a message without
		/// a reason or a reason without a message.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private String removedMessage;

		public int UserID
		{ // property .UserID
			get
			{
				int result;
				result = userID;
				return result;
			}
			set
			{
				userID = value;
			}
		} // end of property .UserID

		public String Username
		{ // property .Username
			get
			{
				string result;
				result = username;
				return result;
			}
			set
			{
				username = value;
			}
		} // end of property .Username

		public int RoleID
		{ // property .RoleID
			get
			{
				int result;
				result = roleID;
				return result;
			}
			set
			{
				roleID = value;
			}
		} // end of property .RoleID

		public String RoleName
		{ // property .RoleName
			get
			{
				String result;
				result = roleName;
				return result;
			}
			set
			{
				roleName = value;
			}
		} // end of property .RoleName

		public GroupMemberRemovedReason? RemovedReason
		{ // property .RemovedReason
			get
			{
				GroupMemberRemovedReason? result;
				result = removedReason;
				return result;
			}
			set
			{
				removedReason = value;
			}
		} // end of property .RemovedReason

		public String RemovedMessage
		{ // property .RemovedMessage
			get
			{
				string result;
				result = removedMessage;
				return result;
			}
			set
			{
				removedMessage = value;
			}
		} // end of property .RemovedMessage

	} // end of class .ServiceClients.Contracts.GroupEventUserContract

} // end of .namespace Dratavo.ServiceClients.Contracts
