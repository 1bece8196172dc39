/*
 * Shows a user's profile: NewInstance stores the user id in the fragment's arguments, and
 * OnCreateView returns the layout at once while a worker thread fetches the profile, then fills
 * the views on the UI thread or, if the fetch fails, shows an alert whose OK closes the activity.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common;
using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Fragments
{
    /// <summary>The profile of a suggested friend, as the server gives it: avatar, name, location, about and friend counts.</summary>
    public class FriendSuggestionProfileFragment : BaseFragment
    {
        public static FriendSuggestionProfileFragment NewInstance(int userId)
        {
            var fragment = new FriendSuggestionProfileFragment { Arguments = new Bundle() };
            // Arguments are restored when Android recreates the fragment, so the id survives that.
            fragment.Arguments.PutInt("userID", userId);
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Fragment_Profile, container, false);
            // A missing id reads as 0.
            var userID = Arguments.GetInt("userID", 0);

            Task.Factory.StartNew(() =>
            {
                Profile profile;
                var success = Radium.FriendsService.GetProfile(userID, out profile);
                // Activity is null once the fragment is detached, so a late result is dropped.
                Activity?.RunOnUiThread(() =>
                {
                    if (!success)
                    {
                        // The alert cannot be cancelled, so OK is the only way out and it ends the
                        // activity.
                        AndroidUtils.Alert(Activity, Resource.String.profile_load_failed_title, Resource.String.profile_load_failed_message, (sender, args) => Activity.Finish());
                        return;
                    }

                    ActivityAB.SupportActionBar.Title = profile.Username;
                    view.FindViewById<ImageView>(Resource.Id.Avatar).MoreRoundedFit(profile.AvatarUrl, Resource.Drawable.ic_avatar_20dp_placeholder);
                    view.FindViewById<TextView>(Resource.Id.DisplayName).Text = profile.Name;
                    view.FindViewById<TextView>(Resource.Id.Location).Text = profile.Location;
                    view.FindViewById<TextView>(Resource.Id.AboutMe).Text = profile.AboutMe;
                    view.FindViewById<TextView>(Resource.Id.Friends).Text = StringsUtils.GetFriendCountString(profile.FriendCount);
                    // A null mutual friends array counts as 0.
                    view.FindViewById<TextView>(Resource.Id.MutualFriends).Text = StringsUtils.GetMutualFriendsCountString(profile.MutualFriends?.Length ?? 0);
                });
            });

            return view;
        }
    }
}
