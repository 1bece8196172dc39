using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Common;

namespace Dalvoza.Android
{
    /// <summary>What a start of <see cref="VoiceService"/> asks for, as the screens name it.</summary>
    public enum VoiceServiceAction { Follow = VoiceService.VoiceServiceLaunchReason.InviteCode }

    /// <summary>
    /// Starts or joins the call its intent names, off the UI thread, and lives while that call does:
    /// a friend's or a group's call (ringing them), or the call of an invite code (with the friend or
    /// group it came from, or the group whose voice session has that code). A failed start raises
    /// <see cref="CallJoinFailed"/>; a started one <see cref="CallJoined"/>.
    /// </summary>
    [Service]
    public class VoiceService : Service
    {
        public const string VoiceServiceIntentKey = "voiceServiceLaunchReason";
        public const string FriendIdIntentKey = "friendID";
        public const string GroupIdIntentKey = "groupID";
        public const string InviteCodeIntentKey = "inviteCode";
        public const string CallNotificationIntentKey = "callNotification";

        public enum VoiceServiceLaunchReason { Friend, Group, InviteCode }

        public static event EventHandler CallJoinFailed;
        public static event EventHandler CallJoined;

        /// <summary>Whether the last start failed; a screen that subscribes after the event learns it here.</summary>
        public static bool JoinFailed { get; private set; }

        public override void OnCreate()
        {
            base.OnCreate();
            Radium.StateUpdated += OnRadiumStateUpdated;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            var reason = (VoiceServiceLaunchReason)intent.GetIntExtra(VoiceServiceIntentKey, (int)VoiceServiceLaunchReason.InviteCode);
            int friendID;
            Guid groupID;
            int.TryParse(intent.GetStringExtra(FriendIdIntentKey), out friendID);
            Guid.TryParse(intent.GetStringExtra(GroupIdIntentKey), out groupID);
            var inviteCode = intent.GetStringExtra(InviteCodeIntentKey);
            JoinFailed = false;

            Task.Factory.StartNew(() =>
            {
                bool joined;
                try
                {
                    joined = reason == VoiceServiceLaunchReason.Friend ? Radium.FriendsService.CallFriend(friendID, true)
                        : reason == VoiceServiceLaunchReason.Group ? Radium.FriendsService.CallGroup(groupID, true)
                        : Join(inviteCode, friendID, groupID);
                }
                catch (Exception ex)
                {
                    MobileLogger.Error("VoiceService => starting the call threw an exception.", ex, false);
                    joined = false;
                }

                MobileLogger.Info("VoiceService => " + reason + (joined ? " joined" : " failed"));
                JoinFailed = !joined;
                (joined ? CallJoined : CallJoinFailed)?.Invoke(this, EventArgs.Empty);
                if (!joined && Radium.FriendsService.CurrentVoiceCall == null)
                    StopSelf();
            });
            return StartCommandResult.NotSticky;
        }

        static bool Join(string inviteCode, int friendID, Guid groupID)
        {
            if (string.IsNullOrEmpty(inviteCode))
                return false;
            if (inviteCode == Radium.FriendsService.CurrentCallInviteCode)
                return true;
            if (friendID == 0 && groupID == Guid.Empty)
            {
                var group = Radium.FriendsService.ContactsByRecency.OfType<Group>().FirstOrDefault(g => g.VoiceSessionCode == inviteCode);
                if (group == null)
                    return false;
                groupID = group.GroupID;
            }
            return Radium.JoinExistingcall(inviteCode, friendID, groupID);
        }

        void OnRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs args)
        {
            if (args.State == Radium.States.CurrentVoiceCallHangUp)
                StopSelf();
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnDestroy()
        {
            Radium.StateUpdated -= OnRadiumStateUpdated;
            base.OnDestroy();
        }
    }
}
