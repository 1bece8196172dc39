/*
 * Dialog for reporting abuse by a friend, a group member, an instant-message sender or a friend
 * suggestion. Each NewInstance overload stores its one target plus an extra context string.
 * OnCreateView fills a reason spinner and a message box. OnClickSubmit builds a JSON description,
 * sends the report on a worker task and returns to the UI thread to confirm the report or show an
 * error.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.ClientService.Models;

namespace Dalvoza.Android.Fragments
{
    public class ReportUserDialogFragment : DialogFragment
    {
        private Friend _friend;
        private string _extra;
        private GroupMember _groupMember;
        private FriendSuggestion _friendSuggestion;
        private InstantMessage _instantMessage;
        private Spinner _reportReason;
        private EditText _message;

        /// <summary>
        /// Indexed by the spinner's selected position, so its order must match the titles array in
        /// OnCreateView entry for entry; a new reason needs a title at the same index.
        /// </summary>
        private List<UserAbuseReportReason> _reasons = new List<UserAbuseReportReason>()
        {
            UserAbuseReportReason.Profane,
            UserAbuseReportReason.Advertising,
            UserAbuseReportReason.Threats,
            UserAbuseReportReason.PersonalInformationRequest
        };

        public ReportUserDialogFragment()
        {
        }

        /// <summary>
        /// The extra string becomes part of the report description; friend reports default it to
        /// "friend profile" and group-member reports default it to empty.
        /// </summary>
        public static ReportUserDialogFragment NewInstance(Friend friend, string extra = "friend profile")
        {
            var dialogFragment = new ReportUserDialogFragment();
            dialogFragment.SetFriend(friend, extra);
            return dialogFragment;
        }

        public static ReportUserDialogFragment NewInstance(GroupMember groupMember, string extra = "")
        {
            var dialogFragment = new ReportUserDialogFragment();
            dialogFragment.SetGroupMember(groupMember, extra);
            return dialogFragment;
        }

        public static ReportUserDialogFragment NewInstance(FriendSuggestion friendSuggestion, string extra)
        {
            var dialogFragment = new ReportUserDialogFragment();
            dialogFragment.SetFriendSuggestion(friendSuggestion, extra);
            return dialogFragment;
        }

        public static ReportUserDialogFragment NewInstance(InstantMessage message, string extra)
        {
            var dialogFragment = new ReportUserDialogFragment();
            dialogFragment.SetMessage(message, extra);
            return dialogFragment;
        }

        private void SetFriend(Friend friend, string extra)
        {
            _friend = friend;
            _extra = extra;
        }

        private void SetGroupMember(GroupMember groupMember, string extra)
        {
            _groupMember = groupMember;
            _extra = extra;
        }

        private void SetFriendSuggestion(FriendSuggestion friendSuggestion, string extra)
        {
            _friendSuggestion = friendSuggestion;
            _extra = extra;
        }

        private void SetMessage(InstantMessage message, string extra)
        {
            _instantMessage = message;
            _extra = extra;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetStyle(StyleNormal, Resource.Style.Theme_Dalvoza_Dialog);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ReportUserDialogFragment, container, false);

            // Titles are listed in spinner order, and index i here describes _reasons[i].
            var titles = new[]
            {
                Resources.GetString(Resource.String.reporting_reason_option_1_text),
                Resources.GetString(Resource.String.reporting_reason_option_4_text),
                Resources.GetString(Resource.String.reporting_reason_option_5_text),
                Resources.GetString(Resource.String.reporting_reason_option_2_text),
            };

            _reportReason = view.FindViewById<Spinner>(Resource.Id.report_reason_spinner);
            _reportReason.Adapter = new ArrayAdapter<string>(Activity, Resource.Layout.Spinner_Item_White, titles);

            _message = view.FindViewById<EditText>(Resource.Id.message_edit_text);

            var btnSubmit = view.FindViewById<Button>(Resource.Id.submit_button);
            btnSubmit.Click += OnClickSubmit;

            return view;
        }

        private void OnClickSubmit(object sender, System.EventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                // The description JSON combines the typed message with the extra string passed to
                // NewInstance.
                var description = new ReportDescription(_message.Text, _extra).ToJson();
                var success = false;
                var reason = _reasons[_reportReason.SelectedItemPosition];

                // Targets are checked in the fixed order friend, group member, message,
                // suggestion, and each factory sets just one. If none is set, success stays false
                // and the error alert shows.
                if (_friend != null)
                {
                    success = _friend.Report(reason, description);
                }
                else if (_groupMember != null)
                {
                    success = _groupMember.Report(reason, description);
                }
                else if (_instantMessage != null)
                {
                    success = _instantMessage.ReportSender(reason, description);
                }
                else if (_friendSuggestion != null)
                {
                    // Suggestions are reported through Radium.ReportUser using the suggestion's
                    // FriendID.
                    success = Radium.ReportUser(_friendSuggestion.FriendID, reason, description);
                }

                Dalvoza.Android.AndroidUtils.Debug("User report description\n" + description);

                // If the fragment has lost its activity by the time the request finishes, no alert
                // is shown.
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        if (success)
                        {
                            // On success the dialog closes only after the user acknowledges the
                            // alert; on failure it stays open, so the report can be submitted
                            // again.
                            AndroidUtils.Alert(Activity, Resource.String.report_User_Success_Title, Resource.String.report_User_Success_Message, (o, eventArgs) => Dismiss());
                        }
                        else
                        {
                            AndroidUtils.Alert(Activity, Resource.String.error_title, Resource.String.error_message);
                        }
                    });
                }
            });
        }
    }
}
