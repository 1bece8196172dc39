/*
 * Lets the user tick friends and, on Done, adds them either to the group named by the groupID
 * extra or to the current call. The adapter is given the group (null for the call) and is resumed
 * and paused with the screen. The adding runs on a background task; on success the screen closes,
 * otherwise a connection error alert is shown and the screen stays open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common;
using Dalvoza.Android.Adapters;

namespace Dalvoza.Android.Activities
{
    /// <summary>
    /// Picks friends to add to the group passed as "groupID" (without one, to the current call); Done
    /// adds them and closes.
    /// </summary>
    [Activity(Label = "Add Friends", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class GroupAddFriendActivity : BaseActivity
    {
        Group _group;
        GroupAddFriendListAdapter _adapter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentViewWithToolbar(Resource.Layout.ToolbarList);

            Guid groupID;
            // If the extra is missing or not a valid Guid, _group stays null and the selected
            // friends go to the current call instead.
            if (Guid.TryParse(Intent.GetStringExtra("groupID"), out groupID))
                Radium.FriendsService.GetGroupByID(groupID, out _group);

            var listView = FindViewById<ListView>(Resource.Id.list_view);
            listView.Adapter = _adapter = new GroupAddFriendListAdapter(this, _group);
            listView.ItemClick += (sender, args) => _adapter.ToggleItemSelection(args.Position);
        }

        protected override void OnResume()
        {
            base.OnResume();
            _adapter.Resume();
        }

        protected override void OnPause()
        {
            base.OnPause();
            _adapter.Pause();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.done_cancel_menu, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Items other than Done, including cancel, fall through to the base handling.
            if (item.ItemId != Resource.Id.action_done)
                return base.OnOptionsItemSelected(item);

            // The selection is read once on the UI thread before the background task starts.
            var members = _adapter.GetMembers();
            Task.Factory.StartNew(() =>
            {
                // An empty selection counts as success and just closes the screen. For a call, All
                // stops at the first friend that cannot be added, so later friends are never
                // tried.
                var success = members.Length == 0 || (_group != null ? Radium.FriendsService.AddUsersToGroup(_group.GroupID, members) : members.All(Radium.FriendsService.AddFriendToCall));
                RunOnUiThread(() =>
                {
                    if (success)
                        Finish();
                    else
                        AndroidUtils.Alert(this, Resource.String.ErrorAlertTitle, Resource.String.ConnectionError);
                });
            });
            return true;
        }
    }
}
