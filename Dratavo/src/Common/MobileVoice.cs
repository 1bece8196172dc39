using System.Collections.Concurrent;
using Dratavo.Voice.Client;
using Dratavo.Voice.Contracts;

namespace Common
{
    /// <summary>
    /// A voice call as the app sees it on any platform: who is in it (by client ID) and who is invited but
    /// not yet there (by user ID), kept current from the voice client's notifications; the microphone,
    /// push-to-talk and speaker switches; and the audio work a platform class (AndroidVoice) does.
    /// </summary>
    public abstract class MobileVoice
    {
        /// <summary>
        /// Bytes in one recorded and encoded frame: 40 ms of 16 kHz mono 16-bit PCM.
        /// </summary>
        public const int BytesPerFrame = 1280;

        protected MobileVoice(VoiceClient voiceClient, VoiceSessionMember[] voiceSessionMembers, PendingUser[] pendingUsers, VoiceConnectionInfo voiceConnectionInfo)
        {
            VoiceClient = voiceClient;
            foreach (var member in voiceSessionMembers)
            {
                CallMembers[member.ClientID] = member;
            }

            foreach (var pending in pendingUsers ?? new PendingUser[0])
            {
                PendingUsers[pending.UserID] = pending;
            }

            // Members who join before the platform class is ready have no player to go to, so they
            // are heard only once they rejoin.
            voiceClient.UserJoined += (sender, e) => { if (IsReady && e.Value.User.ClientID != voiceClient.ClientID) AddUser(e.Value.User, true); };
            voiceClient.UserLeft += (sender, e) => { if (IsReady) RemoveUser(e.Value.UserID); };
            voiceClient.AddPendingUsers += (sender, e) => { foreach (var pending in e.Value.Users ?? new PendingUser[0]) PendingUsers[pending.UserID] = pending; };
            voiceClient.RemovePendingUsers += (sender, e) => { PendingUser removed; PendingUsers.TryRemove(e.Value.UserID, out removed); };
        }

        public VoiceClient VoiceClient { get; private set; }

        public ConcurrentDictionary<int, VoiceSessionMember> CallMembers { get; } = new ConcurrentDictionary<int, VoiceSessionMember>();

        public ConcurrentDictionary<int, PendingUser> PendingUsers { get; } = new ConcurrentDictionary<int, PendingUser>();

        /// <summary>
        /// Set by the platform class once every member present at the start has their player.
        /// </summary>
        public bool IsReady { get; protected set; }

        public bool IsSpeakerEnabled { get; protected set; }

        public bool IsMicrophoneMuted { get; set; }

        public bool IsPushToTalkEnabled { get; set; }

        public bool IsPushToTalking { get; set; }

        /// <summary>
        /// Whether the local user's voice is going out now.
        /// </summary>
        public bool IsTransmitting { get; protected set; }

        public abstract void Start();

        public abstract void Stop();

        public abstract void LeaveSession();

        public abstract bool ToggleSpeakerEnabled();

        public abstract bool SetVolumeLevel(int voiceSessionMemberID, float level);

        public abstract float? GetVolumeLevel(int voiceSessionMemberID);

        /// <summary>
        /// Records the member as in the call, and no longer pending.
        /// </summary>
        protected virtual void AddUser(VoiceSessionMember voiceSessionMember, bool startJitterBuffer = false)
        {
            CallMembers[voiceSessionMember.ClientID] = voiceSessionMember;
            PendingUser joined;
            if (voiceSessionMember.UserID.HasValue)
            {
                PendingUsers.TryRemove(voiceSessionMember.UserID.Value, out joined);
            }
        }

        protected virtual void RemoveUser(int voiceSessionMemberID)
        {
            VoiceSessionMember left;
            CallMembers.TryRemove(voiceSessionMemberID, out left);
        }
    }
}
