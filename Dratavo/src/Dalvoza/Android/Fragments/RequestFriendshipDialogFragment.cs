/*
 * Dialog that sends a friend request, with an optional introduction message, to a search result, a
 * friend suggestion or a group member. A NewInstance overload stores one target. OnCreateView
 * restyles the title, confirm button, icon and message hint that the base dialog provides.
 * OnClickConfirm sends the request on a background task and reports back on the UI thread. For
 * suggestions, a dismiss flag makes closing the dialog after a confirm also finish the host
 * activity.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common;
using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Fragments
{
    public class RequestFriendshipDialogFragment : BaseDialogFragment
    {
        private FindFriendResult _result;
        private FriendSuggestion _suggestion;
        private GroupMember _groupMember;
        /// <summary>
        /// _dismiss can be set only through the suggestion overload, and _confirmed records that
        /// Confirm was tapped; OnDismiss needs both to finish the activity.
        /// </summary>
        private bool _dismiss;
        private bool _confirmed;

        public RequestFriendshipDialogFragment()
        {
        }

        public static RequestFriendshipDialogFragment NewInstance(FindFriendResult result)
        {
            var dialogFragment = new RequestFriendshipDialogFragment();
            dialogFragment.SetResult(result);
            return dialogFragment;
        }

        public static RequestFriendshipDialogFragment NewInstance(FriendSuggestion suggestion, bool dismiss = false)
        {
            var dialogFragment = new RequestFriendshipDialogFragment();
            dialogFragment.SetSuggestion(suggestion);
            dialogFragment.SetDismiss(dismiss);
            return dialogFragment;
        }

        public static RequestFriendshipDialogFragment NewInstance(GroupMember groupMember)
        {
            var dialogFragment = new RequestFriendshipDialogFragment();
            dialogFragment.SetGroupMember(groupMember);
            return dialogFragment;
        }

        private void SetResult(FindFriendResult result)
        {
            _result = result;
        }

        private void SetSuggestion(FriendSuggestion suggestion)
        {
            _suggestion = suggestion;
        }

        private void SetGroupMember(GroupMember groupMember)
        {
            _groupMember = groupMember;
        }

        private void SetDismiss(bool dismiss)
        {
            _dismiss = dismiss;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call runs before the inherited Title, Confirm, TitleIcon and Message views
            // are styled, and the base's ContentView is returned rather than a new layout.
            base.OnCreateView(inflater, container, savedInstanceState);

            Title.Text = Resources.GetString(Resource.String.request_friendship_title);
            Confirm.SetTextColor(Resources.GetColor(Resource.Color.purple));

            TitleIcon.Fit(Resource.Mipmap.profile_add_friend_icon);
            Message.SetHint(Resource.String.describe_yourself);

            return ContentView;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            // Cancelling leaves the activity open. _confirmed is set on the tap, before the result
            // is known, so a dismiss after a failed request also finishes the activity.
            if (_dismiss && _confirmed)
            {
                Activity.Finish();
            }
        }

        protected override void OnClickConfirm(object sender, System.EventArgs args)
        {
            _confirmed = true;
            // Targets are tried in the order result, suggestion, group member. With none set, the
            // tap only marks _confirmed.
            if (_result != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // The out value is discarded; only the boolean outcome is used, and the text
                    // typed into the dialog goes along with the request.
                    var success = _result.RequestFriendship(out _, Message.Text);

                    if (Activity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            // IsAdded skips both outcomes if the fragment was removed while the
                            // request ran. A failure shows an error and leaves the dialog open; a
                            // success dismisses it, which runs OnDismiss.
                            if (!success && IsAdded)
                            {
                                AndroidUtils.Alert(Activity, Resource.String.error_title, Resource.String.friendship_error);
                            }
                            else if (success && IsAdded)
                            {
                                Dismiss();
                            }
                        });
                    }
                });
            }
            else if (_suggestion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    var success = _suggestion.RequestFriendship(out _, Message.Text);

                    if (Activity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            if (!success && IsAdded)
                            {
                                AndroidUtils.Alert(Activity, Resource.String.error_title, Resource.String.friendship_error);
                            }
                            else if (success && IsAdded)
                            {
                                Dismiss();
                            }
                        });
                    }
                });
            }
            else if (_groupMember != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // Group members go through FriendsService.RequestFriendship with their UserID
                    // and DisplayName.
                    var success = Radium.FriendsService.RequestFriendship(_groupMember.UserID, _groupMember.DisplayName, out _, Message.Text);

                    if (Activity != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            if (!success && IsAdded)
                            {
                                AndroidUtils.Alert(Activity, Resource.String.error_title, Resource.String.friendship_error);
                            }
                            else if (success && IsAdded)
                            {
                                Dismiss();
                            }
                        });
                    }
                });
            }
        }
    }
}
