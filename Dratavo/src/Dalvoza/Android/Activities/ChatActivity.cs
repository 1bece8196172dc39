/*
 * Hosts a chat fragment for the friend or group ID passed in the intent, and closes at once when
 * no "contactID" extra is present. OnCreate sets up the toolbar and, when opened from a
 * notification while the friends service is disconnected, starts reconnecting on a background
 * task. It then records the channel as its root group's last active one and adds the fragment. The
 * "fromNotification" flag read there later makes back and up bring MainActivity forward instead of
 * navigating normally. ShowProgressBar and HideProgressBar add and remove one spinner on that
 * toolbar through the shared ToolbarProgressBar field.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Dratavo.Voice.Client;

using Dalvoza.Android.Activities;
using Dalvoza.Android.Fragments;
using Common;

namespace Dalvoza.Android.Activities
{
	[Activity(Icon = "@drawable/ic_launcherx", Label = "", Theme = "@style/Theme.Dratavo", ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class ChatActivity : BaseActivity
	{
		string contactID;
		bool _fromNotification;

		public string ContactID
		{
			set { contactID = value; }
			get { return contactID; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.chat);

			// Checked before the toolbar or fragment are set up, so a launch without an ID shows
			// nothing.
			if(!Intent.HasExtra("contactID"))
			{
				Finish();
				return;
			}

			var toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.SetHomeButtonEnabled(true);

			// Only the key's presence counts; its value is never read.
			_fromNotification = Intent.HasExtra("fromNotification");
			
			if(_fromNotification && !Radium.FriendsService.IsConnected)
			{
				System.Threading.Tasks.Task.Factory.StartNew(() =>
				{
					Radium.NetworkService.StartReconnecting();
				});
			}

			ContactID = Intent.GetStringExtra("contactID");
			
			var chatFragment = ChatFragment.NewInstance(ContactID, _fromNotification);
			var transaction = SupportFragmentManager.BeginTransaction();
			// new Guid throws when ContactID is not a GUID, and the catch swallows that so the
			// fragment is still added below.
			try
			{
				Group group;
				if (Radium.FriendsService.GetGroupByID(new Guid(ContactID), out group))
				{
					if (group.RootGroup != null)
					{
						group.RootGroup.LastActiveChannelID = group.GroupID;
					}
				}
			}
			catch
			{
				//Don't worry with this exception
			}
			if (bundle == null)
			{
				transaction.Add(Resource.Id.chatLayout, chatFragment);
				transaction.Commit();
			}

			Reconnect = FindViewById(Resource.Id.reconnect);
			ReconnectAnimation = FindViewById<ProgressBar>(Resource.Id.reconnectProgressBar);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch(item.ItemId)
			{
				case global::Android.Resource.Id.Home:
					if(_fromNotification)
					{
						var intent = new Intent(this, typeof(MainActivity));
						// ReorderToFront brings an existing MainActivity forward instead of
						// stacking a new one.
						intent.AddFlags(ActivityFlags.ReorderToFront);
						StartActivity(intent);
						Finish();
						return true;
					}
					break;
			}
			return base.OnOptionsItemSelected(item);
		}

		public override void OnBackPressed()
		{
			if(_fromNotification)
			{
				var intent = new Intent(this, typeof(MainActivity));
				intent.AddFlags(ActivityFlags.ReorderToFront);
				StartActivity(intent);
				Finish();
			}
			else
			{
				base.OnBackPressed();
			}
		}

		public ProgressBar ToolbarProgressBar;

		public void ShowProgressBar()
		{
			// Repeated calls add only one spinner.
			if (ToolbarProgressBar == null) {

				var typedArray = this.Theme.ObtainStyledAttributes (new int[] { Resource.Attribute.actionBarSize });
				// The spinner is square, half the theme's action bar height: 113 px is cast to
				// 113, then halved to 56 px by integer division.
				var actionBarHeight = (int)typedArray.GetDimension (0, 0) / 2;
				typedArray.Recycle ();

				ToolbarProgressBar = new ProgressBar (this);
				ToolbarProgressBar.LayoutParameters = new LinearLayout.LayoutParams (actionBarHeight, actionBarHeight, 1f) { 
					LeftMargin=AndroidUtils.GetPixelsFromDP(30)
				};

				var tb = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
				tb.AddView (ToolbarProgressBar);
				SetSupportActionBar (tb);

			}
		}

		public void HideProgressBar()
		{
			if (ToolbarProgressBar != null) {
				var tb = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
				tb.RemoveView (ToolbarProgressBar);
				// Cleared so a later ShowProgressBar builds a fresh spinner.
				ToolbarProgressBar = null;
			}
		}
	}
}
