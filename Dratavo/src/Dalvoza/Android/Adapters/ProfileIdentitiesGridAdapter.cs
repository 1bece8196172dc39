/*
 * Binds a list of FriendHintContract identities to grid rows, each showing a display name, a
 * subtitle and a circle-cropped image. GetView reuses a recycled row when one is given and looks
 * the game up in the game database. The identity's platform and game ID then decide both the
 * subtitle text and where the image comes from.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using static Common.GameDatabase;
using Dratavo.ServiceClients.Contracts;
using FFImageLoading.Views;
using Dalvoza.Android.Extensions;

using Game = Common.GameDatabase.Game;

namespace Dalvoza.Android.Adapters
{
	internal class ProfileIdentitiesGridAdapter : BaseAdapter<FriendHintContract>
	{
		private readonly Activity _context;

		private readonly List<FriendHintContract> _identities;

		public ProfileIdentitiesGridAdapter(Activity context, List<FriendHintContract> identities)
		{
			_context = context;
			_identities = identities;
		}

		/// <summary>
		/// The row position doubles as the item id, so an id names a slot in the list and not a
		/// particular identity.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// A null list yields zero rows instead of throwing.
		/// </summary>
		public override int Count
		{
			get { return _identities == null ? 0 : _identities.Count; }
		}

		public override FriendHintContract this[int position]
		{
			get { return _identities[position]; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// check for recycled view
			View view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.List_ProfileIdentityRow, parent, false);

			//get references
			var imageView = view.FindViewById<ImageViewAsync>(Resource.Id.Image);
			var nameView = view.FindViewById<TextView>(Resource.Id.Name);
			var subTextView = view.FindViewById<TextView>(Resource.Id.SubText);

			//get item at position
			FriendHintContract identity = _identities[position];

			//set info
			nameView.Text = identity.DisplayName;

			//get game name
			string gameName = string.Empty;
			// When the game ID has no entry, the name stays empty, so an identity with an unknown
			// platform then shows a blank subtitle.
			Game game = Common.GameDatabase.Instance.GetGameById(identity.GameID);
			if (game != null)
			{
				gameName = game.Name;
			}

			//set game or platform name
			subTextView.Text = identity.Platform == FriendPlatform.Unknown ? gameName : identity.Platform.ToString(); 

			//use skype logo for skype contacts
			if (identity.Platform == FriendPlatform.Skype)
			{
				// Skype contacts get the bundled Skype logo as the loading placeholder, with the
				// same circle crop as other rows.
				imageView.LoadImageAsync(
					"",
					Resource.Drawable.ic_skype_logo,
					PicassoExtensions.CircleTransformation);
			} 
			else
			{
				//load game logo from user's game
				imageView.LoadImageAsync(
					identity.GameID == 0 ? identity.AvatarUrl : "http://cdn.example/GameAssets/" + identity.GameID + "/Icon128.png",
					placeholder: -1,
					transformation: PicassoExtensions.CircleTransformation);
			}

			return view;
		}
	}
}
