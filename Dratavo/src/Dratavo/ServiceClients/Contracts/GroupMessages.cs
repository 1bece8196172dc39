/*
 * Holds a user's notification settings for a group and a group poll's settings in two mutable
 * classes whose properties only store and return a private field, with no checks or conversion.
 * Any property left unset keeps its type's default, such as false for the flags and null for
 * RequiredRoles.
 */
using System;
using ProtoBuf;
using System.ServiceModel;
using ProtoBuf.ServiceModel;

namespace Dratavo.ServiceClients.Contracts
{
	/// <summary>
	/// A user's notification preferences for a group.
	/// </summary>
	public class GroupPreferenceNotification
	{
		/// <summary>
		/// Setting GroupID in either class only replaces this field, and nothing in the class ties
		/// it to another value.
		/// </summary>
		private Guid _groupId;
		/// <summary>
		/// The group's ID
		/// </summary>
		public Guid GroupID
		{
			get
			{
				return _groupId;
			}
			set
			{
				_groupId = value;
			}
		}

		private NotificationPreference _preference;
		/// <summary>
		/// The notification preference for the group.
		/// </summary>
		public NotificationPreference Preference
		{
			get
			{
				return _preference;
			}
			set
			{
				_preference = value;
			}
		}

		private bool _isFavorite;
		/// <summary>
		/// Whether the group is marked as a favorite.
		/// </summary>
		public bool IsFavorite
		{
			get
			{
				return _isFavorite;
			}
			set
			{
				_isFavorite = value;
			}
		}

		private DateTime _timestamp;
		/// <summary>
		/// The time of the notification.
		/// </summary>
		public DateTime Timestamp
		{
			get
			{
				return _timestamp;
			}
			// The value is stored exactly as given, and its Kind is not converted, so a local
			// value and a UTC value for the same moment stay different.
			set
			{
				_timestamp = value;
			}
		}
	}

	/// <summary>
	/// Information about a group poll.
	/// </summary>
	public class GroupPollSettingsNotification
	{
		private Guid _groupId;
		/// <summary>
		/// The group's ID
		/// </summary>
		public Guid GroupID
		{
			get
			{
				return _groupId;
			}
			set
			{
				_groupId = value;
			}
		}

		private bool _allowMultipleSelections;
		/// <summary>
		/// If true, the user can pick multiple options.
		/// </summary>
		public bool AllowMultipleSelections
		{
			get
			{
				return _allowMultipleSelections;
			}
			set
			{
				_allowMultipleSelections = value;
			}
		}

		private GroupPollDisplayType _displayType;
		/// <summary>
		/// How the poll is displayed.
		/// </summary>
		public GroupPollDisplayType DisplayType
		{
			get
			{
				return _displayType;
			}
			set
			{
				_displayType = value;
			}
		}


		/// <summary>
		/// This holds the caller's array itself, not a copy, so changing its elements after setting
		/// RequiredRoles also changes this poll's roles.
		/// </summary>
		private int[] _requiredRoles;
		/// <summary>
		/// The roles required to take part in the poll.
		/// </summary>
		public int[] RequiredRoles
		{
			get
			{
				return _requiredRoles;
			}
			set
			{
				_requiredRoles = value;
			}
		}

		/// <summary>
		/// IsPublic does not depend on RequiredRoles, and the class never clears or checks the
		/// roles when IsPublic is true.
		/// </summary>
		private bool _isPublic;
		/// <summary>
		/// Whether the poll is public.
		/// </summary>
		public bool IsPublic
		{
			get
			{
				return _isPublic;
			}
			set
			{
				_isPublic = value;
			}
		}
	}
}
