/*
 * Dialog for renaming a contact. A friend gets a new nickname; any other contact is treated as a
 * group and gets a new title. BaseDialogFragment's message view serves as the text field,
 * prefilled with the current display name. Confirm rejects an empty name with an alert. Otherwise
 * the update runs on a worker thread, and the dialog is dismissed on success or kept open with a
 * connection alert on failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Dalvoza.Android.Activities;
using Dalvoza.Android.Extensions;

using Common;
using static Common.GameDatabase;

namespace Dalvoza.Android.Fragments
{
    public class RenameContactDialogFragment : BaseDialogFragment
    {
        /// <summary>
        /// Set through NewInstance or SetContact rather than fragment arguments; OnCreateView reads
        /// its DisplayName.
        /// </summary>
        Contact _contact;
        Profile _profile;
        List<Game> _commonGames;

        bool _viewCreated = false;

        public RenameContactDialogFragment()
        {
            
        }

        public static RenameContactDialogFragment NewInstance(Contact contact)
        {
            RenameContactDialogFragment frag = new RenameContactDialogFragment();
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

            this.Title.Text = _contact is Friend ? Resources.GetString(Resource.String.RenameFriendTitle) : Resources.GetString(Resource.String.RenameGroupTitle);
            this.Confirm.SetTextColor(this.Resources.GetColor(Resource.Color.dratavo_bright_blue));

            this.TitleIcon.Fit(Resource.Drawable.PencilIcon);

            this.Message.Text = _contact.DisplayName;
            this.Message.SetHint(Resource.String.Nickname);
            // Puts the cursor after the prefilled name so typing continues from its end.
            this.Message.SetSelection(this.Message.Text.Length);

            _viewCreated = true;

            return ContentView;
        }

        protected override void OnClickConfirm(object sender, EventArgs args)
        {
            // Empty text is rejected before any service call is made.
            if (!string.IsNullOrEmpty(this.Message.Text))
            {
                if (_contact is Friend)
                {
                    Task.Factory.StartNew(() =>
                    {
                        bool success = (_contact as Friend).UpdateNickname(this.Message.Text);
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
                                    // Dismissed only on success; on failure the dialog stays open
                                    // with the typed name for another try.
                                    this.Dismiss();
                                }
                            });
                        }
                    });
                }
                else
                {
                    Task.Factory.StartNew(() =>
                    {
                        // Any non-Friend contact is cast to Group; the typed text becomes the
                        // group title.
                        bool success = (_contact as Group).UpdateTitle(this.Message.Text);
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
                                    this.Dismiss();
                                }
                            });
                        }
                    });
                }
            }
            else
            {
                AndroidUtils.Alert(this.Activity, Resource.String.ErrorAlertTitle, Resource.String.RenameEmptyError);
            }
        }        
    }
}
