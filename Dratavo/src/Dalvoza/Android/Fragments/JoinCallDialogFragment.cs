/*
 * Uses the base dialog's message field as the input for an invite link; on confirm it turns the
 * text into a call code, starts VoiceService to join that call, then opens the call screen.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Common;
using Dalvoza.Android.Activities;

namespace Dalvoza.Android.Fragments
{
    /// <summary>Asks for a call's invite link and joins that call, as opening the link would.</summary>
    public class JoinCallDialogFragment : BaseDialogFragment
    {
        public static JoinCallDialogFragment NewInstance()
        {
            return new JoinCallDialogFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            Title.SetText(Resource.String.JoinCallTitle);
            // Clears the field for the link.
            Message.Text = string.Empty;

            return ContentView;
        }

        protected override void OnClickConfirm(object sender, EventArgs args)
        {
            var callCode = Radium.FriendsService.CreateCallInviteCode(Message.Text ?? string.Empty);
            // A null or empty code means no call matched; the alert shows and the dialog stays
            // open for another try.
            if (string.IsNullOrEmpty(callCode))
            {
                AndroidUtils.Alert(Activity, Resource.String.CallNotFound_Title, Resource.String.CallNotFound_Message);
                return;
            }

            var serviceIntent = new Intent(Activity, typeof(VoiceService));
            serviceIntent.PutExtra(VoiceService.InviteCodeIntentKey, callCode);
            // Follow has the InviteCode launch reason's value, so the service joins by the code.
            serviceIntent.PutExtra(VoiceService.VoiceServiceIntentKey, (int)VoiceServiceAction.Follow);
            Activity.StartService(serviceIntent);
            Activity.StartActivity(new Intent(Activity, typeof(CallActivity)));
            Dismiss();
        }
    }
}
