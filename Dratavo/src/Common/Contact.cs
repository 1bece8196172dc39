using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dratavo.ServiceClients.Contracts;
using Newtonsoft.Json;

namespace Common
{
	/// <summary>
	/// A conversation partner, friend or group: its read state, favourite flag and the messages
	/// loaded so far, ordered by time. Cached as part of the contact list (Json.NET, type names
	/// kept); the messages are not cached.
	/// </summary>
	public abstract class Contact : INotifyPropertyChanged
	{
		readonly List<TimelineEvent> messages = new List<TimelineEvent> ();
		DateTime recency, dateRead;
		int unreadCount;
		bool isFavorite;

		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler MoreMessagesLoaded;
		public event EventHandler NoMessagesLoaded;

		protected void OnPropertyChanged (string name)
		{
			PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (name));
		}

		[JsonIgnore] public abstract string ID { get; }
		[JsonIgnore] public abstract string DisplayName { get; }
		public abstract string ConversationId ();

		public string AvatarUrl { get; set; }
		[JsonIgnore] public string AlphaSortValue => (DisplayName ?? "").ToLowerInvariant ();

		public DateTime Recency {
			get { return recency; }
			set { if (recency != value) { recency = value; OnPropertyChanged ("Recency"); } }
		}

		public bool IsFavorite {
			get { return isFavorite; }
			set { isFavorite = value; }
		}

		public void UpdateIsFavorite (bool favorite)
		{
			if (isFavorite != favorite) {
				isFavorite = favorite;
				OnPropertyChanged ("IsFavorite");
			}
		}

		public bool ToggleFavorite () => Radium.FriendsService.ToggleFavoriteContact (this);

		[JsonIgnore] public bool IsRead => UnreadCount <= 0;

		public DateTime DateRead {
			get { return dateRead; }
			set { if (dateRead != value) { dateRead = value; OnPropertyChanged ("DateRead"); } }
		}

		public int UnreadCount {
			get { return unreadCount; }
			set { if (unreadCount != value) { unreadCount = value; OnPropertyChanged ("UnreadCount"); OnPropertyChanged ("IsRead"); } }
		}

		[JsonIgnore] public bool InitialMessagesLoaded { get; set; }
		[JsonIgnore] public bool IsLoadingMoreMessages { get; set; }

		/// <summary>A copy, oldest first.</summary>
		[JsonIgnore] public List<TimelineEvent> MessagesByTimestamp {
			get { lock (messages) return new List<TimelineEvent> (messages); }
		}

		[JsonIgnore] public TimelineEvent LatestMessage {
			get { lock (messages) return messages.LastOrDefault (); }
		}

		/// <summary>Adds new messages and merges ones already held (same client or server id).</summary>
		public void AddMessages (List<TimelineEvent> events)
		{
			lock (messages) {
				foreach (var e in events) {
					var held = messages.FirstOrDefault (m => m.Equals (e));
					if (held == null) {
						messages.Add (e);
						continue;
					}
					held.UpdateServerID (e.ServerID);
					held.UpdateTimestamp (e.Timestamp);
					if (held is InstantMessage heldMessage && e is InstantMessage message && message.Status == DeliveryStatus.Successful)
						heldMessage.UpdateStatus (DeliveryStatus.Successful);
				}
				messages.Sort ((a, b) => a.Timestamp.CompareTo (b.Timestamp));
			}
			OnPropertyChanged ("MessagesByTimestamp");
		}

		public void UpdateMessageStatus (Guid clientID, DeliveryStatus status)
		{
			InstantMessage message;
			lock (messages)
				message = messages.OfType<InstantMessage> ().FirstOrDefault (m => m.ClientID == clientID);
			if (message != null)
				message.UpdateStatus (status);
		}

		public bool SendMessage (string message) => Radium.FriendsService.SendMessage (this, message);

		/// <summary>
		/// Loads the newest page first, then each page older than the oldest message the server knows
		/// (none when it knows none); raises MoreMessagesLoaded when the page brought messages,
		/// NoMessagesLoaded otherwise.
		/// </summary>
		public bool LoadMoreMessages ()
		{
			lock (messages) {
				if (IsLoadingMoreMessages)
					return false;
				IsLoadingMoreMessages = true;
			}
			try {
				var before = MessagesByTimestamp.Count;
				var oldest = MessagesByTimestamp.FirstOrDefault (m => m.ServerID != Guid.Empty);
				var success = InitialMessagesLoaded ? oldest != null && Radium.FriendsService.LoadMoreMessages (this, oldest.Timestamp) : Radium.FriendsService.LoadMoreMessages (this);
				if (success && MessagesByTimestamp.Count > before)
					MoreMessagesLoaded?.Invoke (this, EventArgs.Empty);
				else
					NoMessagesLoaded?.Invoke (this, EventArgs.Empty);
				return success;
			} finally {
				IsLoadingMoreMessages = false;
			}
		}

		/// <summary>
		/// Without a timestamp, marks the conversation read up to its latest message and tells the
		/// server. With one (a read mark the server relayed), only records it. notify refreshes the
		/// contact lists.
		/// </summary>
		public void MarkAsRead (bool notify = true, DateTime timestamp = default (DateTime))
		{
			if (timestamp == default (DateTime)) {
				var latest = LatestMessage?.Timestamp ?? Radium.ServerTime;
				if (IsRead && latest <= DateRead)
					return;
				if (Radium.FriendsService.MarkConversationAsRead (this, latest))
					return;
				timestamp = latest;
			}
			if (timestamp > DateRead)
				DateRead = timestamp;
			UnreadCount = 0;
			if (notify)
				Radium.FriendsService.OnContactsUpdated ();
		}
	}
}
