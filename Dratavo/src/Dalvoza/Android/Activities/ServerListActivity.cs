/*
 * Lists the channels of the server whose ID arrives as the contactID extra, titled with the
 * server's name. Tapping a channel opens ChatActivity for it and closes this list.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Common;

namespace Dalvoza.Android.Activities
{
    /// <summary>The channels of the server passed as "contactID"; picking one opens its chat.</summary>
    [Activity(Label = "", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class ServerListActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentViewWithToolbar(Resource.Layout.ToolbarList);

            var server = Radium.FriendsService.GetContactByID(Intent.GetStringExtra("contactID") ?? string.Empty) as Group;
            // Closes at once if the ID is missing or names a contact that is not a Group.
            if (server == null)
            {
                Finish();
                return;
            }

            SupportActionBar.Title = server.Title;
            // Channel IDs that do not resolve to a Group are dropped, so list positions index this
            // filtered list, not ChannelIDs.
            List<Group> channels = server.ChannelIDs.Select(id => Radium.FriendsService.GetContactByID(id.ToString()) as Group).Where(c => c != null).ToList();

            var listView = FindViewById<ListView>(Resource.Id.list_view);
            listView.Adapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItem, channels.Select(c => c.Title).ToArray());
            listView.ItemClick += (sender, args) =>
            {
                var intent = new Intent(this, typeof(ChatActivity));
                intent.PutExtra("contactID", channels[args.Position].ID);
                StartActivity(intent);
                // Finishing removes this list from the back stack, so going back from the chat
                // does not return here.
                Finish();
            };
        }
    }
}
