/*
 * Records one group event as a flat set of settable values: the root group's ID, the event's
 * category and type, a timestamp, and the user who started it, followed by optional detail for
 * whatever changed. Root group, channel, role and linked community changes each carry a flags
 * value plus previous and current snapshots, while member, giveaway and poll changes carry a
 * single snapshot. Every property is a plain get and set over its own private field, with no
 * validation, so unset parts keep their type's default, such as an empty Guid or a zero number.
 */
namespace Dratavo.ServiceClients.Contracts
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;

	public class GroupEventContract
	{ // class .\ServiceClients.Contracts.GroupEventContract

		/// <summary>
		/// Every field here is hidden from the debugger, so its views list each value once, through
		/// the public property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Guid rootGroupID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventCategory category;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventType type;

		/// <summary>
		/// The timestamp is held as a raw long, and nothing here converts it or fixes its unit or
		/// epoch, so its meaning comes only from the code that sets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private long timestamp;

		/// <summary>
		/// InitiatingUserID and InitiatingUsername are set separately and are never checked against
		/// each other; a zero ID is only the int default, not a marker this code gives any meaning.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int initiatingUserID;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string initiatingUsername;

		/// <summary>
		/// Root, channel, role and linked community changes share one layout: a flags value, then
		/// the previous and current snapshots of the same contract type, so a reader can compare
		/// before and after. The class never checks that the flags agree with the snapshots that
		/// are set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventRootChangeFlags rootChangeFlags;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventGroupContract previousRootGroupDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventGroupContract rootGroupDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventChannelChangeFlags channelChangeFlags;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventChannelContract previousChannelDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventChannelContract channelDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventRoleChangeFlags roleChangeFlags;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventRoleContract previousRoleDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventRoleContract roleDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventCommunityChangeFlags linkedCommunityChangeFlags;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventLinkedCommunityContract previousLinkedCommunityDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventLinkedCommunityContract linkedCommunityDetails;

		/// <summary>
		/// Member, giveaway and poll details have no flags and no previous snapshot, so each event
		/// records only one state of each.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventUserContract memberDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventGiveawayContract giveawayDetails;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GroupEventPollContract pollDetails;

		/// <summary>
		/// Every getter copies its field into a local and returns it with no side effects, so
		/// repeated reads give the same value until a setter runs.
		/// </summary>
		public Guid RootGroupID
		{ // property .RootGroupID
			get
			{
				Guid result;
				result = rootGroupID;
				return result;
			}
			set
			{
				// The setter accepts any Guid, including Guid.Empty, which is also what an
				// unassigned instance holds.
				rootGroupID = value;
			}
		} // end of property .RootGroupID

		public GroupEventCategory Category
		{ // property .Category
			get
			{
				GroupEventCategory result;
				result = category;
				return result;
			}
			set
			{
				// Category and Type are stored independently; nothing here ensures that a type
				// belongs to the category set beside it.
				category = value;
			}
		} // end of property .Category

		public GroupEventType Type
		{ // property .Type
			get
			{
				GroupEventType result;
				result = type;
				return result;
			}
			set
			{
				type = value;
			}
		} // end of property .Type

		public long Timestamp
		{ // property .Timestamp
			get
			{
				long result;
				result = timestamp;
				return result;
			}
			set
			{
				timestamp = value;
			}
		} // end of property .Timestamp

		public int InitiatingUserID
		{ // property .InitiatingUserID
			get
			{
				int result;
				result = initiatingUserID;
				return result;
			}
			set
			{
				initiatingUserID = value;
			}
		} // end of property .InitiatingUserID

		public string InitiatingUsername
		{ // property .InitiatingUsername
			get
			{
				String result;
				result = initiatingUsername;
				return result;
			}
			set
			{
				// A null or empty name is stored as given, and the getter returns it unchanged.
				initiatingUsername = value;
			}
		} // end of property .InitiatingUsername

		public GroupEventRootChangeFlags RootChangeFlags
		{ // property .RootChangeFlags
			get
			{
				GroupEventRootChangeFlags result;
				result = rootChangeFlags;
				return result;
			}
			set
			{
				rootChangeFlags = value;
			}
		} // end of property .RootChangeFlags

		public GroupEventGroupContract PreviousRootGroupDetails
		{ // property .PreviousRootGroupDetails
			get
			{
				GroupEventGroupContract result;
				result = previousRootGroupDetails;
				return result;
			}
			set
			{
				// This holds the state before the change; the setter does not compare it with
				// RootGroupDetails.
				previousRootGroupDetails = value;
			}
		} // end of property .PreviousRootGroupDetails

		public GroupEventGroupContract RootGroupDetails
		{ // property .RootGroupDetails
			get
			{
				GroupEventGroupContract result;
				result = rootGroupDetails;
				return result;
			}
			set
			{
				rootGroupDetails = value;
			}
		} // end of property .RootGroupDetails

		public GroupEventChannelChangeFlags ChannelChangeFlags
		{ // property .ChannelChangeFlags
			get
			{
				GroupEventChannelChangeFlags result;
				result = channelChangeFlags;
				return result;
			}
			set
			{
				// Setting the flags does not clear or fill the channel snapshots; each of the
				// three properties changes only through its own setter.
				channelChangeFlags = value;
			}
		} // end of property .ChannelChangeFlags

		public GroupEventChannelContract PreviousChannelDetails
		{ // property .PreviousChannelDetails
			get
			{
				GroupEventChannelContract result;
				result = previousChannelDetails;
				return result;
			}
			set
			{
				previousChannelDetails = value;
			}
		} // end of property .PreviousChannelDetails

		public GroupEventChannelContract ChannelDetails
		{ // property .ChannelDetails
			get
			{
				GroupEventChannelContract result;
				result = channelDetails;
				return result;
			}
			set
			{
				channelDetails = value;
			}
		} // end of property .ChannelDetails

		public GroupEventRoleChangeFlags RoleChangeFlags
		{ // property .RoleChangeFlags
			get
			{
				GroupEventRoleChangeFlags result;
				result = roleChangeFlags;
				return result;
			}
			set
			{
				roleChangeFlags = value;
			}
		} // end of property .RoleChangeFlags

		public GroupEventRoleContract PreviousRoleDetails
		{ // property .PreviousRoleDetails
			get
			{
				GroupEventRoleContract result;
				result = previousRoleDetails;
				return result;
			}
			set
			{
				previousRoleDetails = value;
			}
		} // end of property .PreviousRoleDetails

		public GroupEventRoleContract RoleDetails
		{ // property .RoleDetails
			get
			{
				GroupEventRoleContract result;
				result = roleDetails;
				return result;
			}
			set
			{
				roleDetails = value;
			}
		} // end of property .RoleDetails

		public GroupEventCommunityChangeFlags LinkedCommunityChangeFlags
		{ // property .LinkedCommunityChangeFlags
			get
			{
				GroupEventCommunityChangeFlags result;
				result = linkedCommunityChangeFlags;
				return result;
			}
			set
			{
				// The property is named for linked communities but is typed
				// GroupEventCommunityChangeFlags; it plays the same role as the other flags
				// properties.
				linkedCommunityChangeFlags = value;
			}
		} // end of property .LinkedCommunityChangeFlags

		public GroupEventLinkedCommunityContract PreviousLinkedCommunityDetails
		{ // property .PreviousLinkedCommunityDetails
			get
			{
				GroupEventLinkedCommunityContract result;
				result = previousLinkedCommunityDetails;
				return result;
			}
			set
			{
				previousLinkedCommunityDetails = value;
			}
		} // end of property .PreviousLinkedCommunityDetails

		public GroupEventLinkedCommunityContract LinkedCommunityDetails
		{ // property .LinkedCommunityDetails
			get
			{
				GroupEventLinkedCommunityContract result;
				result = linkedCommunityDetails;
				return result;
			}
			set
			{
				linkedCommunityDetails = value;
			}
		} // end of property .LinkedCommunityDetails

		public GroupEventUserContract MemberDetails
		{ // property .MemberDetails
			get
			{
				GroupEventUserContract result;
				result = memberDetails;
				return result;
			}
			set
			{
				// The member snapshot is a GroupEventUserContract, which includes the member's
				// role and an optional removal reason and message.
				memberDetails = value;
			}
		} // end of property .MemberDetails

		public GroupEventGiveawayContract GiveawayDetails
		{ // property .GiveawayDetails
			get
			{
				GroupEventGiveawayContract result;
				result = giveawayDetails;
				return result;
			}
			set
			{
				giveawayDetails = value;
			}
		} // end of property .GiveawayDetails

		public GroupEventPollContract PollDetails
		{ // property .PollDetails
			get
			{
				GroupEventPollContract result;
				result = pollDetails;
				return result;
			}
			set
			{
				// Like every detail property, this keeps its default until some code assigns it.
				pollDetails = value;
			}
		} // end of property .PollDetails

	} // end of class .ServiceClients.Contracts.GroupEventContract

} // end of .namespace Dratavo.ServiceClients.Contracts
