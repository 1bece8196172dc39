using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.Voice.Client;

namespace Dalvoza.Android.Activities
{
    /// <summary>
    /// The current call: whom it is with, its members and those still invited, and buttons to mute the
    /// microphone, switch the speaker, add a friend and hang up (and, with push to talk on, one that sends
    /// while held). Until the call is up it says it is connecting; it closes when the call ends or cannot
    /// be joined.
    /// </summary>
    [Activity(Label = "Call", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop, ParentActivity = typeof(MainActivity))]
    public class CallActivity : BaseActivity
    {
        TextView _title;
        ListView _members;
        Button _mute, _speaker, _talk;
        VoiceClient _client;

        /// <summary>The friend or group of the current call, if it has one.</summary>
        public Contact Contact => Radium.FriendsService.GetContactByID(Radium.FriendsService.CurrentVoiceCallContactID);

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Call);

            _title = FindViewById<TextView>(Resource.Id.text1);
            _members = FindViewById<ListView>(Resource.Id.list_view);
            _mute = FindViewById<Button>(Resource.Id.call_mute);
            _speaker = FindViewById<Button>(Resource.Id.call_speaker);
            _talk = FindViewById<Button>(Resource.Id.call_push_to_talk);

            _mute.Click += (sender, args) => { var call = Radium.FriendsService.CurrentVoiceCall; if (call != null) call.IsMicrophoneMuted = !call.IsMicrophoneMuted; Refresh(); };
            _speaker.Click += (sender, args) => { Radium.FriendsService.CurrentVoiceCall?.ToggleSpeakerEnabled(); Refresh(); };
            // With push to talk on, the first tap holds the button (the call sends) and the next releases it.
            _talk.Click += (sender, args) => { var call = Radium.FriendsService.CurrentVoiceCall; if (call != null) call.IsPushToTalking = !call.IsPushToTalking; Refresh(); };
            FindViewById<Button>(Resource.Id.call_add_friend).Click += (sender, args) => StartActivity(new Intent(this, typeof(GroupAddFriendActivity)));
            FindViewById<Button>(Resource.Id.call_hang_up).Click += (sender, args) =>
            {
                Task.Factory.StartNew(() => Radium.FriendsService.HangUpCurrentVoiceCall());
                Finish();
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            VoiceService.CallJoined += OnCallChanged;
            VoiceService.CallJoinFailed += OnCallEnded;
            if (VoiceService.JoinFailed)
                OnCallEnded(this, EventArgs.Empty);
            Refresh();
        }

        protected override void OnPause()
        {
            base.OnPause();
            VoiceService.CallJoined -= OnCallChanged;
            VoiceService.CallJoinFailed -= OnCallEnded;
            Follow(null);
        }

        protected override void HandleRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs args)
        {
            if (args.State == Radium.States.CurrentVoiceCallHangUp)
                OnCallEnded(sender, args);
            else if (args.State == Radium.States.CurrentVoiceCallStart)
                OnCallChanged(sender, args);
        }

        void OnCallChanged(object sender, EventArgs args)
        {
            RunOnUiThread(Refresh);
        }

        /// <summary>Closes the screen once no call is left; a failed join is told by the more tab under it.</summary>
        void OnCallEnded(object sender, EventArgs args)
        {
            RunOnUiThread(() => { if (!IsFinishing && Radium.FriendsService.CurrentVoiceCall == null) Finish(); });
        }

        /// <summary>Listens to the members joining and leaving the given voice client only.</summary>
        void Follow(VoiceClient client)
        {
            if (_client == client)
                return;
            if (_client != null)
            {
                _client.UserJoined -= OnCallChanged;
                _client.UserLeft -= OnCallChanged;
                _client.AddPendingUsers -= OnCallChanged;
                _client.RemovePendingUsers -= OnCallChanged;
            }
            _client = client;
            if (_client != null)
            {
                _client.UserJoined += OnCallChanged;
                _client.UserLeft += OnCallChanged;
                _client.AddPendingUsers += OnCallChanged;
                _client.RemovePendingUsers += OnCallChanged;
            }
        }

        void Refresh()
        {
            var call = Radium.FriendsService.CurrentVoiceCall;
            Follow(call?.VoiceClient);
            _title.Text = call == null ? GetString(Resource.String.call_connecting) : Contact?.DisplayName ?? GetString(Resource.String.call_title);
            _mute.SetText(call != null && call.IsMicrophoneMuted ? Resource.String.call_unmute : Resource.String.call_mute);
            _speaker.SetText(call != null && call.IsSpeakerEnabled ? Resource.String.call_earpiece : Resource.String.call_speaker);
            _talk.Visibility = call != null && call.IsPushToTalkEnabled ? ViewStates.Visible : ViewStates.Gone;
            _talk.SetText(call != null && call.IsPushToTalking ? Resource.String.call_release : Resource.String.call_push_to_talk);

            var names = call == null ? new string[0] : call.CallMembers.Values.OrderBy(m => m.ClientID).Select(m => m.DisplayName)
                .Concat(call.PendingUsers.Values.OrderBy(p => p.UserID).Select(p => string.Format(GetString(Resource.String.call_pending_member), p.DisplayName))).ToArray();
            _members.Adapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItem, names);
        }
    }
}
