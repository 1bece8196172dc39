/*
 * Confirmation dialog for removing a friend or leaving a group, built on BaseDialogFragment's
 * title, icon, message and confirm views. NewInstance hands over the contact before the dialog is
 * shown, and any contact that is not a Friend is treated as a Group. Confirm runs the removal on a
 * worker thread. Back on the UI thread, it either alerts on failure or marks the removal and
 * dismisses. Only a dismissal that follows a successful removal is passed on to a host activity
 * that listens for dismissals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Common;
using static Common.GameDatabase;

using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Fragments
{
    public class RemoveContactDialogFragment : BaseDialogFragment
    {
        /// <summary>
        /// Set through NewInstance or SetContact rather than fragment arguments. OnCreate and
        /// OnCreateView both read it.
        /// </summary>
        Contact _contact;
        Profile _profile;
        List<Game> _commonGames;

        bool _viewCreated = false;
        /// <summary>
        /// Set only after a successful Remove or Leave; OnDismiss checks it.
        /// </summary>
        bool _removed = false;

        public event EventHandler ConfirmClicked;

        public RemoveContactDialogFragment()
        {

        }

        public static RemoveContactDialogFragment NewInstance(Contact contact)
        {
            RemoveContactDialogFragment frag = new RemoveContactDialogFragment();
            frag.SetContact(contact);

            return frag;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // For friends, the profile and common games load in the background into _profile and
            // _commonGames.
            if (_contact is Friend)
            {
                // Force a refresh of our avatar
                var friend = _contact as Friend;
                Task.Factory.StartNew(() =>
                {
                    Profile profile;
                    if (Common.Radium.FriendsService.GetProfile(friend.UserID, out profile))
                    {
                        _profile = profile;
                    }

                    _commonGames = friend.CommonGames();
                });
            }
        }

        public void SetContact(Contact contact)
        {
            this._contact = contact;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            if (_contact is Friend)
            {
                this.Title.Text = Resources.GetString(Resource.String.RemoveFriendTitle);
                this.TitleIcon.Fit(Resource.Drawable.FriendRemoveIcon);
            }
            else
            {
                this.Title.Text = Resources.GetString(Resource.String.RemoveGroupTitle);
                this.TitleIcon.Fit(Resource.Drawable.GroupRemoveIcon);
            }

            this.Confirm.SetTextColor(this.Resources.GetColor(Resource.Color.dratavo_red_highlight));
            // The message view is hidden because this dialog only asks for confirmation.
            this.Message.Visibility = ViewStates.Gone;

            _viewCreated = true;

            return ContentView;
        }

        protected override void OnClickConfirm(object sender, EventArgs args)
        {
            if (_contact is Friend)
            {
                Task.Factory.StartNew(() =>
                {
                    bool success = (_contact as Friend).Remove();
                    if (this.Activity != null)
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            if (!success)
                            {
                                AndroidUtils.Alert(this.Activity, Resource.String.ErrorAlertTitle, Resource.String.ConnectionError);
                            }
                            else
                            {
                                _removed = true;
                                this.Dismiss();
                            }

                            // In the friend branch, ConfirmClicked is raised after either outcome,
                            // with a null sender. The group branch does not raise it.
                            if (ConfirmClicked != null)
                            {
                                ConfirmClicked(null, EventArgs.Empty);
                            }
                        });
                    }
                });
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    // A non-Friend contact is cast to Group here.
                    bool success = (_contact as Group).Leave();
                    if (this.Activity != null)
                    {
                        this.Activity.RunOnUiThread(() =>
                        {
                            if (!success)
                            {
                                AndroidUtils.Alert(this.Activity, Resource.String.ErrorAlertTitle, Resource.String.ConnectionError);
                            }
                            else
                            {
                                _removed = true;
                                this.Dismiss();
                            }
                        });
                    }
                });
            }
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            // Cancelling, or dismissing without a successful removal, stops here, so the host
            // hears only about completed removals.
            if (!_removed)
                return;

            var activity = this.Activity as IDialogInterfaceOnDismissListener;
            if (activity != null)
            {
                // Forwards the same dialog interface to the host activity.
                activity.OnDismiss(dialog);
            }
        }
    }
}
