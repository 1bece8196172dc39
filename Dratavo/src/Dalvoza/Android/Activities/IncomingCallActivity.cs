/*
 * Shows an incoming call described by a CallNotification that arrives as JSON in the intent, and
 * lets the user accept or decline it. The caller is looked up first as a group by conversation ID,
 * then as a friend by sender ID. The screen closes at once if neither is found or if the call is
 * already the current one. Accept starts VoiceService with the invite code and contact ID and
 * opens CallActivity; decline sends the refusal on a background task. Both choices close the
 * screen.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Common;
using Dratavo.ServiceClients.Contracts;
using Newtonsoft.Json;

namespace Dalvoza.Android.Activities
{
    /// <summary>
    /// A call a friend or group started with the user (its CallNotification passed as JSON): says who
    /// is calling; accept joins the call on the call screen, decline tells the caller. Either closes it.
    /// </summary>
    [Activity(Label = "@string/incoming_call_title", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class IncomingCallActivity : BaseActivity
    {
        CallNotification _call;
        Contact _contact;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.IncomingCall);

            // A missing extra becomes the JSON literal null, which deserializes to a null
            // notification instead of passing a null string to the deserializer.
            _call = JsonConvert.DeserializeObject<CallNotification>(Intent.GetStringExtra(VoiceService.CallNotificationIntentKey) ?? "null");
            if (_call != null)
                _contact = Radium.FriendsService.GetContactByID(_call.ConversationID) as Group ?? (Contact)Radium.FriendsService.GetFriendByID(_call.SenderID);
            // _contact is null whenever _call is null, so the CallID check is reached only when a
            // notification is present.
            if (_contact == null || _call.CallID == Radium.FriendsService.CurrentCallID)
            {
                Finish();
                return;
            }

            FindViewById<TextView>(Resource.Id.text1).Text = string.Format(GetString(Resource.String.incoming_call_message), _contact.DisplayName);
            FindViewById<Button>(Resource.Id.call_accept).Click += (sender, args) => Accept();
            FindViewById<Button>(Resource.Id.call_decline).Click += (sender, args) => Decline();
        }

        void Accept()
        {
            var intent = new Intent(this, typeof(VoiceService));
            intent.PutExtra(VoiceService.VoiceServiceIntentKey, (int)VoiceService.VoiceServiceLaunchReason.InviteCode);
            intent.PutExtra(VoiceService.InviteCodeIntentKey, _call.InviteCode);
            // The same contact ID is stored under a different extra key for a group than for a
            // friend.
            intent.PutExtra(_contact is Group ? VoiceService.GroupIdIntentKey : VoiceService.FriendIdIntentKey, _contact.ID);
            StartService(intent);
            StartActivity(new Intent(this, typeof(CallActivity)));
            Finish();
        }

        void Decline()
        {
            var group = _contact as Group;
            var friend = _contact as Friend;
            Task.Factory.StartNew(() =>
            {
                if (group != null)
                    Radium.FriendsService.DeclineVoiceCall(group.GroupID, _call.InviteCode);
                else
                    Radium.FriendsService.DeclineVoiceCall(friend.UserID, _call.InviteCode);
            });
            Finish();
        }
    }
}
