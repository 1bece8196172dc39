/*
 * Shows friend suggestions in a list and opens a profile for the tapped one. OnCreateView inflates
 * the shared list layout and binds a FriendSuggestionsListAdapter built from ActivityAB. OnResume
 * and OnPause pass the lifecycle on to the adapter's Resume and Pause.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;

namespace Dalvoza.Android.Fragments
{
    public class FriendSuggestionsListFragment : BaseFragment
    {
        private ListView _listView;

        public FriendSuggestionsListFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = inflater.Inflate(Resource.Layout.FragmentLayout, container, false);

            _listView = root.FindViewById<ListView>(Resource.Id.list_view);
            _listView.Adapter = new FriendSuggestionsListAdapter(ActivityAB);
            _listView.ItemClick += OnClickListItem;

            return root;
        }

        private void OnClickListItem(object sender, AdapterView.ItemClickEventArgs args)
        {
            var adapter = _listView.Adapter as FriendSuggestionsListAdapter;
            // The adapter indexer returns the suggestion at the tapped row; this list has no
            // header view, so the click position maps straight to it.
            var suggestion = adapter[args.Position];
            var profileIntent = new Intent(Activity, typeof(ProfileActivity));
            profileIntent.PutExtra("suggestion", true);
            profileIntent.PutExtra("userID", suggestion.FriendID);
            StartActivity(profileIntent);
        }

        public override void OnResume()
        {
            base.OnResume();
            (_listView.Adapter as FriendSuggestionsListAdapter)?.Resume();
        }

        public override void OnPause()
        {
            base.OnPause();
            (_listView.Adapter as FriendSuggestionsListAdapter)?.Pause();
        }
    }
}
