/*
 * Feeds a list of friendship notifications from Radium.FriendsService.FriendsByStatus, building
 * each row's message, description, avatar and background from that friend's FriendshipStatus. The
 * owner must call Resume and Pause in pairs. Resume reloads the list and subscribes to
 * Radium.StateUpdated, and Pause unsubscribes. A ContactsUpdated state (once contacts have loaded)
 * or a GetContactsCompleted state reloads the list on the UI thread and tells the list view to
 * redraw.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

using Common;
using FFImageLoading.Views;

namespace Dalvoza.Android.Adapters
{
	class NotificationsListAdapter : BaseAdapter<Friend>
	{
		Activity _context;
		/// <summary>
		/// Empty until the first Resume, so Count is 0 before then. Update replaces it with the
		/// service's list.
		/// </summary>
		List<Friend> _friendsByStatus;

		public NotificationsListAdapter( Activity context )
		{
			_context         = context;
			_friendsByStatus = new List<Friend>();
		}

		public void Resume()
		{
			Update();

			Radium.StateUpdated += OnRadiumStateUpdated;
		}

		public void Pause()
		{
			Radium.StateUpdated -= OnRadiumStateUpdated;
		}

		private void Update()
		{
			_friendsByStatus = Radium.FriendsService.FriendsByStatus;

			// Makes the attached list view ask again for Count and for each visible row through
			// GetView.
			NotifyDataSetChanged();
		}

		private void OnRadiumStateUpdated( object sender, Radium.StateUpdatedEventArgs args )
		{
			// ContactsUpdated is ignored until the service reports that contacts have loaded,
			// while GetContactsCompleted always reloads.
			if (args.State == Radium.States.ContactsUpdated && Radium.FriendsService.ContactsHaveLoaded)
			{
				_context.RunOnUiThread( Update );
			}
			else if (args.State == Radium.States.GetContactsCompleted)
			{
				_context.RunOnUiThread( Update );
			}
		}

		public override long GetItemId( int position )
		{
			// The ID is the row position, so it stays the same for a row slot but not for a friend
			// once the list is reloaded.
			return position;
		}

		public override View GetView( int position, View convertView, ViewGroup parent )
		{
			ViewHolder  holder = null;

			View        view   = convertView;
			// A new row is inflated only when there is no recycled view. The holder travels in
			// Tag, so reused rows skip the FindViewById lookups.
			if (view == null)
			{
				view = _context.LayoutInflater.Inflate( Resource.Layout.NotificationItem, parent, false );

				holder          = new ViewHolder( view );

				view.Tag        = holder;
			}
			else
			{
				 holder = view.Tag as ViewHolder;
			}

			Friend friend = _friendsByStatus[position];

			string  formattedMessage    = string.Empty;
			string  formattedDescription = string.Empty;

			// Statuses not listed leave both strings empty, so such a row shows blank text with
			// its avatar.
			switch (friend.FriendshipStatus)
			{
				case Dratavo.ServiceClients.Contracts.FriendshipStatus.AwaitingMe:
					formattedMessage = string.Format( _context.GetString( Resource.String.FriendRequestReceived ), friend.DisplayName );
					formattedDescription = string.Format( _context.GetString( Resource.String.FriendRequestReceivedDescription ), friend.DateConfirmed );
					break;
				case Dratavo.ServiceClients.Contracts.FriendshipStatus.AwaitingThem:
					formattedMessage     = string.Format( _context.GetString( Resource.String.FriendRequestSent ), friend.DisplayName );
					formattedDescription = string.Format( _context.GetString( Resource.String.FriendRequestSentDescription ), friend.DateConfirmed );
					break;
				case Dratavo.ServiceClients.Contracts.FriendshipStatus.Confirmed:
					formattedMessage = string.Format( _context.GetString( Resource.String.FriendRequestConfirmed ), friend.DisplayName );
					// Only the confirmed case formats the date with ToShortDateString. The other
					// cases pass DateConfirmed to string.Format, which uses its default text form.
					formattedDescription = string.Format( _context.GetString( Resource.String.FriendRequestConfirmedDescription ), friend.DateConfirmed.ToShortDateString() );
					break;
				case Dratavo.ServiceClients.Contracts.FriendshipStatus.DeclinedByMe:
					// The name is first wrapped by the SimpleMessage format, and that result fills
					// the declined message.
					formattedMessage = string.Format( _context.GetString( Resource.String.FriendRequestDeclined ), string.Format( _context.GetString( Resource.String.SimpleMessage ), friend.DisplayName ) );
					formattedDescription = string.Format( _context.GetString( Resource.String.FriendRequestDeclinedDescription ), friend.DateConfirmed );
					break;
			}


			// Both strings go through Html.FromHtml so markup in the string resources is rendered
			// rather than shown as text.
			holder.Bind
			(
				Html.FromHtml( formattedMessage ),
				Html.FromHtml( formattedDescription ),
				friend.AvatarUrl
			);

			Color awaitingMeColor       =  _context.Resources.GetColor( Resource.Color.NotificationsAwaitingMeColor );
			Color defaultBackgroundColor  =  _context.Resources.GetColor( Resource.Color.NotificationsBackgroundColor );

			// Every row sets its colour, so a recycled view that was highlighted for AwaitingMe
			// returns to the default background.
			view.SetBackgroundColor( friend.FriendshipStatus == Dratavo.ServiceClients.Contracts.FriendshipStatus.AwaitingMe ? awaitingMeColor : defaultBackgroundColor );

			return view;
		}

		public override int Count
		{
			get
			{
				return _friendsByStatus.Count;
			}
		}

		public override Friend this[int position]
		{
			get
			{
				// A negative position gives null, which NotificationsListFragment checks before
				// opening a profile. Other positions index the list directly.
				return (position < 0) ? null : _friendsByStatus[position];
			}
		}

		/// <summary>
		/// Derives from Java.Lang.Object so it can be stored in a view's Tag.
		/// </summary>
		class ViewHolder
			:
			Java.Lang.Object
		{
			public ViewHolder( View view )
			{
				Avatar = view.FindViewById<ImageViewAsync>( Resource.Id.user_avatar );
				
				Message = view.FindViewById<TextView>( Resource.Id.message );
				
				Icon = view.FindViewById<ImageView>( Resource.Id.friend_received_icon );

				Description = view.FindViewById<TextView>( Resource.Id.body );
			}

			ImageViewAsync Avatar { get; set; }
			TextView Message { get; set; }
			ImageView Icon { get; set; }
			TextView Description { get; set; }

			public void Bind( Java.Lang.ICharSequence message, Java.Lang.ICharSequence description, string avatarUrl )
			{
				Message.TextFormatted = message;
				Description.TextFormatted = description;

				// The avatar is loaded with an unknown-profile placeholder and a circle
				// transformation. The icon is set to the same success drawable for every status.
				Extensions.PicassoExtensions.LoadImageAsync( Avatar, avatarUrl, Resource.Drawable.ic_unknown_profile, Extensions.PicassoExtensions.CircleTransformation );

				Extensions.PicassoExtensions.Fit( Icon, Resource.Drawable.ic_small_success );
			}
		}
	}
}
