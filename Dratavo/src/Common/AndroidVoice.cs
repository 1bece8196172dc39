/*
 * Runs a voice call on Android: a recording thread reads 16 kHz mono PCM from the microphone,
 * drops it when muted, outside push-to-talk or too quiet, encodes it with Opus and hands it to
 * VoiceClient. Incoming packets are routed by sender to a per-caller jitter buffer, which a second
 * thread ticks every 35 ms. Each remote caller owns one slot index shared by a jitter buffer, an
 * Opus decoder and an AudioPlayer, so audio flows from buffer to decode callback to player. The
 * constructor fills the slots, Start launches both threads and subscribes to transmissions, and
 * Stop undoes this. AddUser and RemoveUser take and return slots under one lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.Content;
using Android.Media;
using Android.Media.Audiofx;
using Android.OS;
using Android.Runtime;
using Dratavo.SocketMessages;
using Dratavo.Voice.Client;
using Dratavo.Voice.Contracts;
using Dratavo.Voice.Core.Audio;
using Dratavo.Voice.Core.Audio.Opus;
using static Common.Radium;

namespace Common
{
    /// <summary>
    /// The slot index is the shared key: for a mapped caller, _jitterBuffers, _decoders and
    /// _audioPlayers all hold that caller's objects at the same index, and a null jitter buffer
    /// marks a free slot.
    /// </summary>
    public sealed class AndroidVoice : MobileVoice
    {
        /// <summary>
        /// Contains each buffer for decoded but not yet played voice packets.
        /// </summary>
        private JitterBuffer[] _jitterBuffers;
        
        /// <summary>
        /// Contains all the decoders for the opus audio returned by the voice service. 
        /// (One for each player since OpusDecoder is not thread safe).
        /// </summary>
        private OpusDecoder[] _decoders;

        /// <summary>
        /// Whether <see cref="TickJitterBuffers"/> should loop or not.
        /// </summary>
        private bool _shouldTickJitterBuffers;

        /// <summary>
        /// Array containing all <see cref="AudioPlayer"/>'s that will be streaming voice audio.
        /// </summary>
        private AudioPlayer[] _audioPlayers;

        /// <summary>
        /// The active <see cref="AudioRecord"/> instance to record voice from the users microphone..
        /// </summary>
        private AudioRecord _audioRecord;

        /// <summary>
        /// Whether the user is currently recording or not.
        /// </summary>
        private bool _isRecording;

        /// <summary>
        /// The send audio on background thread.
        /// </summary>
        private Thread _recordingThread;

        /// <summary>
        /// The last time the client broadcast data.
        /// </summary>
        private DateTime _latestTransmit;

        /// <summary>
        /// <see href="http://developer.android.com/reference/android/media/AudioManager.html"/> provides access to managing the audio on the client.
        /// </summary>
        private AudioManager _audioManager;

        /// <summary>
        /// The <see cref="NoiseSuppressor"/> instance.
        /// </summary>
        private NoiseSuppressor _noiseSupressor;

        /// <summary>
        /// The <see cref="AcousticEchoCanceler"/> instance.
        /// </summary>
        private AcousticEchoCanceler _echoCanceler;

        /// <summary>
        /// The <see cref="AutomaticGainControl"/> instance.
        /// </summary>
        private AutomaticGainControl _gainControl;

        /// <summary>
        /// The maximum number of concurrent voice users allowed.
        /// </summary>
        private int _voiceSessionMembersMaxCount = ConfigurationManager.CurrentConfiguration.VoiceSessionMemberMaxCount;

        /// <summary>
        /// List of available voice slots. Every time a user connects we'll remove a slot, when they disconnect we'll return their voice slot.
        /// </summary>
        private List<int> _availableVoiceSlots = new List<int>();

        /// <summary>
        /// Used to lock when modifying voice slots, decoders, or jitter buffers.
        /// </summary>
        private object _voiceSlotModificationLock = new object();

        /// <summary>
        /// Dictionary containing a mapping of MemberID to voice slot.
        /// </summary>
        private readonly ConcurrentDictionary<int, int> _voiceSlotMapping = new ConcurrentDictionary<int, int>();

        /// <summary>
        /// The instance used to encode audio to opus packets.
        /// </summary>
        private OpusEncoder _opusEncoder = OpusEncoder.Create(16000, 1, Application.Voip, true);

        public AndroidVoice(VoiceClient voiceClient, VoiceSessionMember[] voiceSessionMembers, PendingUser[] pendingUsers, VoiceConnectionInfo voiceConnectionInfo) : base(voiceClient, voiceSessionMembers, pendingUsers, voiceConnectionInfo)
        {
            // Builds a multi-line list of "UserID, DisplayName" entries only for the log line
            // below; when pendingUsers is null, the pending part stays empty.
            string members = string.Empty;
            foreach (VoiceSessionMember m in voiceSessionMembers)
            {
                members = members + m.UserID + ", " + m.DisplayName + "\n";
            }

            string pending = string.Empty;
            if (pendingUsers != null)
            {
                foreach (PendingUser p in pendingUsers)
                {
                    pending = pending + p.UserID + ", " + p.DisplayName + "\n";
                }
            }
            
            MobileLogger.Info("AndroidVoice - members: " + members + ", pending: " + pending);

            _audioManager = (AudioManager)Android.App.Application.Context.GetSystemService(Context.AudioService);
            // The call starts on the earpiece: speakerphone is forced off and IsSpeakerEnabled is
            // read back from the manager, so the flag that ToggleSpeakerEnabled flips starts in
            // step with the device.
            _audioManager.SpeakerphoneOn = false;
            IsSpeakerEnabled = _audioManager.SpeakerphoneOn;
            IsPushToTalkEnabled = Radium.ShouldUsePushToTalk;

            MobileLogger.Info("AndroidVoice->ctr() AudioManager created and is non null: " + (_audioManager != null));

            // The rate, mono channel and 16-bit format used below match the 16 kHz mono Opus
            // encoder and decoders, so frames pass between them without conversion.
            var source = (int)Build.VERSION.SdkInt <= 10 ? AudioSource.Mic : AudioSource.Default;
            MobileLogger.Info("AndroidVoice => Device architecture: " + Java.Lang.JavaSystem.GetProperty("os.arch"));
            // The recorder's internal buffer is twice the platform minimum for these settings; for
            // example, a reported 1280 bytes gives 2560.
            var minBufferSize = AudioRecord.GetMinBufferSize(16000, ChannelIn.Mono, Encoding.Pcm16bit) * 2;
            _audioRecord = new AudioRecord(source, 16000, ChannelIn.Mono, Encoding.Pcm16bit, minBufferSize);
            MobileLogger.Info("AndroidVoice => AudioRecord audio source: " + _audioRecord.AudioSource);
            MobileLogger.Info("AndroidVoice => AudioRecord state: " + _audioRecord.State);
            MobileLogger.Info("AndroidVoice => Using wired headset: " + _audioManager.WiredHeadsetOn);

            // Build the list of voice slots.
            for (int x = 0; x < _voiceSessionMembersMaxCount; x++)
            {
                // Slots are numbered 0 to max-1 in ascending order, so the first callers take the
                // lowest indexes.
                _availableVoiceSlots.Add(x);
            }

            // All three per-slot arrays start with every entry null and are filled by AddUser.
            _jitterBuffers = new JitterBuffer[_voiceSessionMembersMaxCount];
            _audioPlayers = new AudioPlayer[_voiceSessionMembersMaxCount];
            _decoders = new OpusDecoder[_voiceSessionMembersMaxCount];

            MobileLogger.Info("AndroidVoice->ctr()  - available voice slots: " + _availableVoiceSlots.Count + " jitter buffers: " + _jitterBuffers.Length + " audio players: " + _audioPlayers.Length + " decoders: " + _decoders.Length);

            // Add current users.
            foreach (VoiceSessionMember u in voiceSessionMembers)
            {
                // The local user is skipped here, so no slot is spent on playing back their own
                // voice.
                if (u.UserID != Radium.FriendsService.CurrentUser.UserID)
                {
                    AddUser(u);
                }
            }

            MobileLogger.Info("AndroidVoice->ctr() added voice users already connected to the call.");


            // This is set only after every existing member has been given a slot, so IsReady means
            // the per-caller objects are in place.
            IsReady = true;
        }

        /// <summary>
        /// Begin voice client. The voice client resides in the shared project.
        /// </summary>
        public override void Start()
        {
            MobileLogger.Info("AndroidVoice => Start()");

            // Order matters: the tick thread starts before any packet can arrive, and the handler
            // is subscribed last, so transmissions that arrive before Start finishes are not
            // buffered.
            _shouldTickJitterBuffers = true;
            var tickJitterBuffersThread = new Thread(TickJitterBuffers);
            // Runs at the highest managed priority, so ticks are less likely to slip behind the 35
            // ms period.
            tickJitterBuffersThread.Priority = System.Threading.ThreadPriority.Highest;
            tickJitterBuffersThread.Start();

            MobileLogger.Info("AndroidVoice => Start() jitter buffer thread beginning. Thread is non null: " + (tickJitterBuffersThread != null) + " and is running: " + (tickJitterBuffersThread != null && tickJitterBuffersThread.IsAlive));

            // Recording is started before the thread begins. An AudioRecord read before
            // StartRecording returns an error code, and Record would skip that frame.
            _audioRecord.StartRecording();
            // Set before the thread starts, because Record exits at once if it sees false.
            _isRecording = true;

            MobileLogger.Info("AndroidVoice => Start() audio is being recorded: " + (_audioRecord.RecordingState == RecordState.Recording));

            _recordingThread = new Thread(Record);
            _recordingThread.Start();

            MobileLogger.Info("AndroidVoice => Start() recording thread beginning. Thread is non null: " + (_recordingThread != null) + " and is running: " + (_recordingThread != null && _recordingThread.IsAlive));

            VoiceClient.VoiceTranmission += HandleVoiceTranmission;
            VoiceClient.UserEndTransmission += HandleEndTransmission;
        }

        /// <summary>
        /// The sender's transmission is over: its jitter buffer may flag its last frame.
        /// </summary>
        private void HandleEndTransmission(object sender, EventArgs<TransmitEndNotification> e)
        {
            int voiceSlot;
            if (_voiceSlotMapping.TryGetValue(e.Value.ClientID, out voiceSlot) && _jitterBuffers[voiceSlot] != null) _jitterBuffers[voiceSlot].IsTransmitting = false;
        }

        /// <summary>
        /// Handles a voice transmission event. The voice client in the shared project will fire this event when a voice transmission from another users is detected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e"><see cref="EventArgs{TransmitNotification}"/> containing details about the encoded voice packet that was transmited.</param>
        private void HandleVoiceTranmission(object sender, EventArgs<TransmitNotification> e)
        {
            try
            {
                // Routes the packet by sender: the mapping gives the slot, and that slot's jitter
                // buffer queues the packet for decoding. A sender without a slot makes the
                // dictionary indexer throw KeyNotFoundException, which is caught and logged so it
                // does not propagate back into VoiceClient.
                var jitterBuffer = _jitterBuffers[_voiceSlotMapping[e.Value.SenderID]];
                if (!jitterBuffer.IsTransmitting) jitterBuffer.IsTransmitting = true;
                jitterBuffer.AddPacket(e.Value);
            }
            catch (Exception ex)
            {
                MobileLogger.Error("An exception occurred while handling a voice transmission for voice session member" + e.Value.SenderID, ex, true);
            }
        }

        /// <summary>
        /// Processes the jitter buffers and ensures that each stream of audio is arriving close to real time. Without this, talk, especially over Wi-Fi, gets delayed and causes a poor voice experience.
        /// </summary>
        private void TickJitterBuffers()
        {
            while (_shouldTickJitterBuffers)
            {
                // Each pass ticks every occupied slot, then sleeps for the rest of a 35 ms period.
                // If ticking took 10 ms, it sleeps 25 ms; if it took 35 ms or more, the next pass
                // starts at once.
                var currentTimerTick = Stopwatch.StartNew();
                for (int x = 0; x < _jitterBuffers.Length; x++)
                {
                    // Null entries are free slots and are skipped. The slot is read once, since
                    // RemoveUser may free it meanwhile.
                    var jitterBuffer = _jitterBuffers[x];
                    if (jitterBuffer != null)
                    {
                        jitterBuffer.OnTimerTick();
                    }
                }

                currentTimerTick.Stop();
                if (currentTimerTick.ElapsedMilliseconds < 35)
                {
                    Thread.Sleep((int)(35 - currentTimerTick.ElapsedMilliseconds));
                }
            }
        }
        
        /// <summary>
        /// Records voice from the microphone, encodes it, and sends it ot the voice service.
        /// </summary>
        private void Record()
        {
            Android.OS.Process.SetThreadPriority(Android.OS.ThreadPriority.UrgentAudio);
            // Holds BytesPerFrame bytes, that is BytesPerFrame / 2 16-bit samples, filled by
            // one Read; the same array is reused on every pass.
            byte[] micBuffer = new byte[BytesPerFrame];
            // The Opus output goes to this 4000-byte scratch array, which is reused on every
            // frame; only the encoded bytes are copied out before sending.
            var encodedVoicePacket = new byte[4000];
            while (_isRecording)
            {
                // A negative result (an error code) or a short read fails the size check below,
                // and that frame is skipped.
                var readResult = _audioRecord.Read(micBuffer, 0, BytesPerFrame);

                // There's a chance that if we stop the recording &
                // release the instance that the read function will
                // still be active so we need to check (readResult >= BytesPerFrame), 
                // not (readResult == BytesPerFrame).
                if (readResult >= BytesPerFrame)
                {
                    // Aliases micBuffer rather than copying it, so the data is valid only until
                    // the next Read.
                    var voiceData = micBuffer;

                    // If microphone is muted, stop transmitting voice.
                    if (IsMicrophoneMuted)
                    {
                        // Clear push to talk flag.
                        IsTransmitting = false;
                        // Muting clears IsTransmitting without calling EndTransmit; frames are
                        // still read, so the recorder keeps being drained.
                        continue;
                    }

                    // Don't transmit if push to talk is enabled but the user is not pushing to talk.
                    if (IsPushToTalkEnabled && !IsPushToTalking)
                    {
                        // Releasing push to talk ends the transmission once.
                        if (IsTransmitting) VoiceClient.EndTransmit();
                        IsTransmitting = false;
                        // As with muting, a frame captured while push-to-talk is not held is read
                        // and discarded.
                        continue;
                    }

                    // Only a read of exactly BytesPerFrame bytes is encoded. Larger results let
                    // through by the check above are logged and dropped here; this check comes
                    // after the mute and push-to-talk checks, so frames dropped by those leave no
                    // log entry.
                    if (readResult != BytesPerFrame)
                    {
                        MobileLogger.Warn("Incorrect amount of data returned from microphone buffer. " + readResult + " instead of " + BytesPerFrame);
                        continue;
                    }

                    // Loudness is the RMS of the samples scaled to the range -1 to 1: each 16-bit
                    // sample is divided by 32768 and squared, and the sum is averaged over
                    // readResult / 2 samples.
                    double microphoneLevel = 0;
                    for (int index = 0; index < readResult; index += 2)
                    {
                        double sample = BitConverter.ToInt16(voiceData, index) / 32768.0;
                        microphoneLevel += sample * sample;
                    }

                    var rms = System.Math.Sqrt(microphoneLevel / (readResult / 2));
                    // 20·log10(rms) is the level relative to full scale. With 74 added, the
                    // threshold of 10 below means about -64 dBFS. Example: rms 0.001 gives -60 dB,
                    // adjusted to 14, so the frame is sent; rms 0.0005 gives about -66 dB,
                    // adjusted to 8, so it is not.
                    var decibels = 20 * System.Math.Log10(rms);
                    var adjustedDecibels = decibels + 74;

                    // Pure silence gives rms 0; log10 of 0 is negative infinity, so the frame
                    // fails this test and counts as quiet.
                    if (adjustedDecibels > 10)
                    {
                        // Encode takes the whole PCM frame, writes the Opus packet into the
                        // scratch array and returns its byte count.
                        var encodedLength = _opusEncoder.Encode(voiceData, readResult, encodedVoicePacket);

                        if (encodedLength > 0)
                        {
                            // VoiceClient receives an array sized to the packet that is not shared
                            // with the next frame's encode.
                            var exactVoicePacket = new byte[encodedLength];
                            Buffer.BlockCopy(encodedVoicePacket, 0, exactVoicePacket, 0, encodedLength);
                            IsTransmitting = true;
                            VoiceClient.Transmit(exactVoicePacket);
                            // Marks the last loud frame; the hangover below counts from this time.
                            _latestTransmit = DateTime.UtcNow;
                        }
                        else
                        {
                            MobileLogger.Warn("Error encoding audio data. Code: " + encodedLength);
                        }
                    }
                    else if (IsTransmitting && (DateTime.UtcNow - _latestTransmit).TotalMilliseconds > 1000)
                    {
                        // A transmission going on ends once, after more than 1000 ms without a loud
                        // frame, so quieter gaps between words that are shorter than that keep it open.
                        VoiceClient.EndTransmit();
                        IsTransmitting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Tears down roughly in the reverse order of Start: the tick flag and event handler go
        /// first so no new packets are queued, then the recorder, effects, players and decoders.
        /// </summary>
        public override void Stop()
        {
            MobileLogger.Info("AndroidVoice => Stop()");

            // Stop the jitter buffers.
            _shouldTickJitterBuffers = false;

            VoiceClient.VoiceTranmission -= HandleVoiceTranmission;
            VoiceClient.UserEndTransmission -= HandleEndTransmission;

            // Stop recording voice.
            _isRecording = false;
            // Record may still be inside Read when the recorder is stopped and released; its loop
            // then ends because _isRecording is already false.
            if (_audioRecord.State == State.Initialized)
            {
                _audioRecord.Stop();
            }
            _audioRecord.Release();

            // If we enabled the use of system level audio optimization, disable it now.
            if (_noiseSupressor != null) { _noiseSupressor.Release(); _noiseSupressor = null; }
            // Like the noise suppressor, each audio effect is released only if set, and its field
            // is nulled so a repeated Stop skips it.
            if (_echoCanceler != null) { _echoCanceler.Release(); _echoCanceler = null; }
            if (_gainControl != null) { _gainControl.Release(); _gainControl = null; }

            // Stop the individual audio players for each connected user.
            foreach(var audio in _audioPlayers)
            {
                if (audio != null)
                {
                    // AudioPlayer.Stop only clears its playing flag; each player's own task then
                    // stops and releases its AudioTrack after its current write.
                    audio.Stop();
                }
            }

            // Release the decoders.
            if (_decoders != null)
            {
                foreach (var decoder in _decoders)
                {
                    if (decoder != null)
                    {
                        decoder.Dispose();
                    }
                }
            }
        }

        public bool ToggleMute(int voiceSessionMemberID)
        {
            try
            {
                // Matches on the player's MemberID, which AddUser sets from the member's UserID;
                // returns false when no player has that ID.
                AudioPlayer audioToMute = _audioPlayers.FirstOrDefault(a => a != null && a.MemberID == voiceSessionMemberID && a.MemberID != null);
                if (audioToMute != null)
                {
                    // Switches between silence and the volume saved when muting, as
                    // AudioPlayer.ToggleMute does.
                    audioToMute.ToggleMute();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                MobileLogger.Error("AndroidVoice => ToggleMute() threw an exception.", ex, false);
                return false;
            }
        }

        public override bool SetVolumeLevel(int voiceSessionMemberID, float level)
        {
            try
            {
                AudioPlayer audio = _audioPlayers.FirstOrDefault(a => a != null && a.MemberID == voiceSessionMemberID);
                if (audio != null)
                {
                    // Goes to AudioTrack.SetStereoVolume for both channels, and a positive level
                    // also clears the player's mute state. True is returned even when the player's
                    // track does not exist yet and the setter ignores the value.
                    audio.Volume = level;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                MobileLogger.Error("AndroidVoice => SetVolumeLevel() threw an exception.", ex, false);
                return false;
            }
        }

        /// <summary>
        /// Retrieve the volume level.
        /// </summary>
        /// <param name="voiceSessionMemberID">Voice session member identifier.</param>
        /// <returns>Volume level on a scale of 0.0-1.0.</returns>
        public override float? GetVolumeLevel(int voiceSessionMemberID)
        {
            try
            {
                AudioPlayer audio = _audioPlayers.FirstOrDefault(a => a != null && a.MemberID == voiceSessionMemberID);
                // Null separates "no player for this ID" from a volume of 0, which is what a muted
                // player reports.
                return audio != null ? (float?)audio.Volume : (float?)null;
            }
            catch (System.Exception ex)
            {
                MobileLogger.Error("AndroidVoice => GetVolumeLevel() threw an exception.", ex, false);
                return null;
            }
        }

        public override void LeaveSession()
        {
            VoiceClient.LeaveSession();
            MobileLogger.Info("AndroidVoice->LeaveSession() success: ", !VoiceClient.IsConnected);
        }

        public override bool ToggleSpeakerEnabled()
        {
            bool success;
            // The toggle relies on the cached IsSpeakerEnabled flag rather than reading the
            // manager; it fails only when there is no AudioManager.
            if (_audioManager == null)
            {
                success = false;
            }
            else
            {
                if (IsSpeakerEnabled)
                {
                    _audioManager.SpeakerphoneOn = false;
                    IsSpeakerEnabled = false;
                }
                else
                {
                    _audioManager.SpeakerphoneOn = true;
                    IsSpeakerEnabled = true;
                }

                success = true;
            }

            return success;
        }

        public bool ToggleMicMuted()
        {
            // Record reads this flag on every frame, so the change takes effect on the next
            // captured frame; this method always reports success.
            IsMicrophoneMuted = !IsMicrophoneMuted;
            return true;
        }

        /// <summary>
        /// Creates a voice player for the user, and adds it to the dictionary.
        /// </summary>
        /// <param name="voiceSessionMember">Voice session member.</param>
        protected override void AddUser(VoiceSessionMember voiceSessionMember, bool startJitterBuffer = false)
        {
            MobileLogger.Info("AndroidVoice => AddUser() - User: " + voiceSessionMember.UserID);
            // The base class records the member first. If no slot is free below, the member stays
            // known to the base without a player, and their packets fail the mapping lookup in
            // HandleVoiceTranmission and are logged.
            base.AddUser(voiceSessionMember, startJitterBuffer);

            // RemoveUser uses the same lock, so taking and returning slots and filling the
            // per-slot arrays never interleave.
            lock (_voiceSlotModificationLock)
            {
                if (_availableVoiceSlots.Count == 0)
                {
                    MobileLogger.Error("No voice slots available. The mixer is at maximum capacity.");
                    return;
                }

                // Get the next available voice slot.
                int voiceSlot = _availableVoiceSlots.First();
                // Takes the head of the list, and freed slots are appended at the tail. With slots
                // 0, 1, 2: A takes 0, B takes 1, A leaves leaving 2, 0, and the next caller gets
                // 2.
                _availableVoiceSlots.Remove(voiceSlot);

                // Initialize a new audio player for the user.
                _audioPlayers[voiceSlot] = new AudioPlayer(16000, 96000, voiceSessionMember.UserID);
                // Decodes to the same 16 kHz mono format as the encoder and this slot's player;
                // the jitter buffer callback below uses only this slot's decoder.
                _decoders[voiceSlot] = OpusDecoder.Create(16000, 1, 16, 40d, true);

                // Create a jitter buffer.
                _jitterBuffers[voiceSlot] = new JitterBuffer(this, 15u, 24u, 40u, "mobile-" + voiceSessionMember.ClientID, (buffer, start, length, isLastPacket, isFirstPacket) =>
                {
                    int error;
                    // A positive error value is the number of decoded bytes; zero or negative is
                    // treated as failure.
                    var decodedBuffer = _decoders[voiceSlot].Decode(buffer, length, out error);
                    if (error <= 0)
                    {
                        MobileLogger.Error("Error decoding voice transmission for " + voiceSessionMember.ClientID + ". Error Code: " + error);
                        return new byte[0]; // returning an empty array breaks out of the function and doesn't play the garbage data
                    }
                    else if (decodedBuffer == null)
                    {
                        MobileLogger.Info("OpusDecoder->Decode:  No data for " + voiceSessionMember.ClientID);
                        return new byte[0]; // returning an empty array breaks out of the function and doesn't play the garbage data
                    }

                    // Trimming to the decoded byte count matters because FadeInSamples and
                    // TrailOffSamples work over the whole array length; for example, 640 decoded
                    // bytes give a 320-sample buffer.
                    var exactBuffer = new byte[error];
                    Buffer.BlockCopy(decodedBuffer, 0, exactBuffer, 0, error);

                    // Smooth the edges of a transmission.
                    if (isLastPacket)
                    {
                        // A packet flagged as both last and first is only trailed off, because the
                        // last-packet check comes first.
                        AudioUtility.TrailOffSamples(exactBuffer);
                    }
                    else if (isFirstPacket)
                    {
                        AudioUtility.FadeInSamples(exactBuffer);
                    }
                    
                    return exactBuffer;
                });

                // When data is available from a connected user, we'll need send that voice to the specified player to play.
                _jitterBuffers[voiceSlot].DataAvailable += (object sender, byte[] packet, int length) =>
                {
                    // Decoded PCM goes into this slot's player, which queues it for its playback
                    // task. The mapping is written after this, still inside the lock, so a sender
                    // resolves to a slot only once its buffer, decoder and player exist.
                    _audioPlayers[voiceSlot].Write(packet, 0, length);
                };

                // Add to voice slot mapping.
                _voiceSlotMapping[voiceSessionMember.ClientID] = voiceSlot;
            }
        }

        /// <summary>
        /// Removes the user and their player from the dictionary.
        /// </summary>
        /// <param name="voiceSessionMemberID">Voice session member identifier.</param>
        protected override void RemoveUser(int voiceSessionMemberID)
        {
            MobileLogger.Info("AndroidVoice => RemoveUser() - User: " + voiceSessionMemberID);
            // The base removal runs before the slot is freed.
            base.RemoveUser(voiceSessionMemberID);

            lock (_voiceSlotModificationLock)
            {
                // An ID with no mapping, such as one that never got a slot, leaves the slot arrays
                // untouched.
                if (_voiceSlotMapping.ContainsKey(voiceSessionMemberID))
                {
                    int voiceSlot = _voiceSlotMapping[voiceSessionMemberID];
                    int mapping;
                    _voiceSlotMapping.TryRemove(voiceSessionMemberID, out mapping);
                       
                    // The jitter buffer is dropped first so later ticks skip it. Then its decoder
                    // is disposed and its player stopped; the player's task releases its own
                    // AudioTrack afterwards.
                    _jitterBuffers[voiceSlot] = null;

                    _decoders[voiceSlot].Dispose();
                    _decoders[voiceSlot] = null;

                    _audioPlayers[voiceSlot].Stop();
                    _audioPlayers[voiceSlot] = null;

                    // The freed slot goes to the tail of the free list, so it is reused only after
                    // slots that were already free.
                    _availableVoiceSlots.Add(voiceSlot);
                }
            }
        }
    }
}
