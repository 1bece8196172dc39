/*
 * Plays one remote caller's PCM: Write stores bytes in a circular buffer, and a background task
 * started from the constructor creates an AudioTrack and copies from that buffer into it until
 * Stop clears the playing flag. The task then releases the track. Volume and mute act on the track
 * only while it exists, and muting remembers the previous volume so unmuting can restore it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Android.Media;
using Android.OS;
using Android.Runtime;

namespace Common
{
    /// <summary>
    /// Audio player. Each instance of <see cref="AndroidVoice"/> may have multiple instances of <see cref="AudioPlayer"/> created to play their voice.
    /// </summary>
    internal class AudioPlayer
    {
        #region Private Variables

        private AudioTrack _track;
        private CircularBuffer _buffer;
        private float _volume;
        /// <summary>
        /// Volume restored on unmute. It starts at the same 0.5 the playback task sets and later
        /// holds the last nonzero volume seen when muting.
        /// </summary>
        private float _mutedVolume = 0.5f;
        private int _audioSampleRate;
        private int _audioTrackBufferSize;
        private bool _playing;
        private bool _muted;
        private readonly object _trackLock = new object();

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioPlayer"/> class.
        /// </summary>
        /// <param name="audioSampleRate">Audio sample rate.</param>
        /// <param name="circularBufferSize">Circular buffer size.</param>
        /// <param name="memberID">Voice session member identifier.</param>
        public AudioPlayer(int audioSampleRate, int circularBufferSize, int? memberID)
        {
            MobileLogger.Info("AudioPlayer created for " + memberID);
            // Set basic properties.
            _audioSampleRate = audioSampleRate;
            // The track buffer is twice the platform minimum for 16-bit mono at this rate, and the
            // playback loop reads the circular buffer in chunks of this size.
            _audioTrackBufferSize = AudioTrack.GetMinBufferSize(audioSampleRate, ChannelOut.Mono, Android.Media.Encoding.Pcm16bit) * 2;
            _buffer = new CircularBuffer(circularBufferSize);
            MemberID = memberID;

            // Playback starts at construction, so a player is consuming its buffer as soon as
            // AndroidVoice creates it.
            Play();
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the member identifier.
        /// </summary>
        /// <value>The member identifier.</value>
        public int? MemberID { get; private set; }

        /// <summary>
        /// Gets or sets the volume.
        /// </summary>
        /// <value>The volume.</value>
        public float Volume
        {
            get
            {
                return _volume;
            }

            set
            {
                // Before the task creates the track, or after it releases it, a set is ignored and
                // _volume keeps its old value.
                lock (_trackLock)
                {
                    if (_track != null)
                    {
                        _track.SetStereoVolume(value, value);
                        _volume = value;
                        // Any positive volume ends a mute, so SetVolumeLevel can unmute without
                        // ToggleMute; setting 0 does not mark the player as muted.
                        if(value > 0f)
                        {
                            _muted = false;
                        }
                    }
                }
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Mute this player.
        /// </summary>
        public void ToggleMute()
        {
            // If the volume is already 0 and the player is not muted, nothing changes, so 0 is
            // never saved as the volume to restore.
            if (_muted == true)
            {
                // If user muted then they unmuted, return to appropriate volume level.
                Volume = _mutedVolume;
                _muted = false;
            }
            else if (Volume != 0)
            {
                // Mute this voice user. Also take care not to re-store a value of 0.
                _mutedVolume = Volume;
                Volume = 0f;
                _muted = true;
            }
        }

        /// <summary>
        /// Begin playing audio.
        /// </summary>
        public void Play()
        {
            _playing = true;

            // Play audio on background thread.
            Task.Factory.StartNew(() =>
                {
                    MobileLogger.Info("AudioPlayer => Play() - " + MemberID);

                // Set priority to received voice audio has the highest priority thereby getting audio to user as fast as possible.
                Process.SetThreadPriority(ThreadPriority.UrgentAudio);

                    // Prepare an audio player to play back the audio.
                    _track = new AudioTrack(
                        Android.Media.Stream.VoiceCall,
                        _audioSampleRate,
                        ChannelOut.Mono,
                        Android.Media.Encoding.Pcm16bit,
                        _audioTrackBufferSize,
                        AudioTrackMode.Stream,
                        MemberID.Value);
                    // Set right after the track exists, because the Volume setter ignores values
                    // while _track is null.
                    Volume = 0.5f;
                    try
                    {
                        _track.Play();

                        byte[] circularBuffer = new byte[_audioTrackBufferSize];
                        while (_playing)
                        {
                            // Reads up to one track buffer's worth and writes exactly the bytes
                            // read, repeating until _playing is false.
                            int bytesRead = _buffer.Read(circularBuffer, 0, circularBuffer.Length);
                            _track.Write(circularBuffer, 0, bytesRead);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        MobileLogger.Error("An exception occurred while playing a voice transmission", ex, true);
                    }
                    finally
                    {
                        // The track is stopped, released and nulled here whether the loop ends
                        // normally or by exception; nulling it makes later Volume sets no-ops.
                        lock (_trackLock)
                        {
                            if (_track.State == AudioTrackState.Initialized)
                            {
                                _track.Stop();
                            }
                            _track.Release();
                            _track = null;
                        }
                    }
                });
        }

        /// <summary>
        /// Stop this player.
        /// </summary>
        public void Stop()
        {
            MobileLogger.Info("AudioPlayer => Stop() - " + MemberID);
            // Only clears the flag; the task finishes its current read and write, then releases
            // the track in its finally block.
            _playing = false;
        }

        /// <summary>
        /// Write audio to this player.
        /// </summary>
        /// <param name="packet">Packet.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="length">Length.</param>
        public void Write(byte[] packet, int offset, int length)
        {
            // Called from the jitter buffer's DataAvailable handler; the playback task drains the
            // same circular buffer.
            _buffer.Write(packet, offset, length);
        }

        #endregion
    }
}
