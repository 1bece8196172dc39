// Stands in for Android.Media.AudioTrack: what a track plays goes, at its volume, to DRATAVO_DATA/speaker-<session id>.wav.
using System;
using System.IO;

namespace Android.Media
{
	public class AudioTrack
	{
		readonly int sampleRate;
		readonly string path;
		FileStream file;
		float leftVolume = 1f, rightVolume = 1f;

		public PlayState PlayState { get; private set; } = PlayState.Stopped;
		public AudioTrackState State { get; private set; } = AudioTrackState.Initialized;

		public AudioTrack (Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode, int sessionId)
		{
			if (channelConfig != ChannelOut.Mono || audioFormat != Encoding.Pcm16bit)
				throw new ArgumentException ("The stand-in speaker plays 16-bit mono only.");
			sampleRate = sampleRateInHz;
			path = Path.Combine (Preferences.PreferenceManager.DataDirectory, "speaker-" + sessionId + ".wav");
		}

		/// <summary>40 ms of audio, as many devices report.</summary>
		public static int GetMinBufferSize (int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat) => sampleRateInHz * 2 / 25;

		public void Play ()
		{
			if (file == null) {
				Directory.CreateDirectory (Path.GetDirectoryName (path));
				file = new FileStream (path, FileMode.Create, FileAccess.Write, FileShare.Read);
				WriteHeader ();
			}
			PlayState = PlayState.Playing;
		}

		/// <summary>Mono plays both channels; the file gets their mean.</summary>
		public TrackStatus SetStereoVolume (float leftGain, float rightGain)
		{
			leftVolume = Math.Clamp (leftGain, 0f, 1f);
			rightVolume = Math.Clamp (rightGain, 0f, 1f);
			return TrackStatus.Success;
		}

		/// <summary>Appends the PCM bytes at the track's volume and keeps the header's sizes current; returns the bytes taken.</summary>
		public int Write (byte[] audioData, int offsetInBytes, int sizeInBytes)
		{
			// Android lets a streaming track be written before Play to fill its buffer; here
			// nothing is taken until Play has opened the file.
			if (file == null)
				return (int)TrackStatus.ErrorInvalidOperation;
			float gain = (leftVolume + rightVolume) / 2;
			var scaled = new byte[sizeInBytes & ~1];
			for (int i = 0; i < scaled.Length; i += 2) {
				short sample = (short)(BitConverter.ToInt16 (audioData, offsetInBytes + i) * gain);
				scaled[i] = (byte)sample;
				scaled[i + 1] = (byte)(sample >> 8);
			}
			lock (this) {
				file.Seek (0, SeekOrigin.End);
				file.Write (scaled, 0, scaled.Length);
				WriteHeader ();
			}
			// Returns at once; Android's blocking write waits while its buffer is full, so it
			// paces the caller to the sample rate and this does not.
			return scaled.Length;
		}

		public void Stop () => PlayState = PlayState.Stopped;

		public void Release ()
		{
			Stop ();
			State = AudioTrackState.Uninitialized;
			lock (this) {
				file?.Dispose ();
				file = null;
			}
		}

		/// <summary>A 44-byte PCM header for what the file holds so far.</summary>
		void WriteHeader ()
		{
			int dataSize = (int)Math.Max (0, file.Length - 44);
			var w = new BinaryWriter (file, System.Text.Encoding.ASCII, true);
			file.Seek (0, SeekOrigin.Begin);
			w.Write ("RIFF".ToCharArray ()); w.Write (36 + dataSize); w.Write ("WAVE".ToCharArray ());
			w.Write ("fmt ".ToCharArray ()); w.Write (16); w.Write ((short)1); w.Write ((short)1);
			w.Write (sampleRate); w.Write (sampleRate * 2); w.Write ((short)2); w.Write ((short)16);
			w.Write ("data".ToCharArray ()); w.Write (dataSize);
			w.Flush ();
			file.Flush ();
		}
	}

	public enum ChannelOut { Mono = 4 }
	public enum Stream { VoiceCall = 0 }
	public enum AudioTrackMode { Stream = 1 }
	public enum AudioTrackState { Uninitialized = 0, Initialized = 1 }
	public enum PlayState { Stopped = 1, Playing = 3 }
	public enum TrackStatus { Success = 0, ErrorInvalidOperation = -3 }
}
