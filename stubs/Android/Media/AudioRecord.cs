// Stands in for Android.Media.AudioRecord: the microphone plays DRATAVO_DATA/mic.wav once, in real time, then silence.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Android.Media
{
	public class AudioRecord
	{
		const int ErrorInvalidOperation = -3;
		readonly int sampleRate;
		short[] samples = new short[0];
		long position;
		Stopwatch clock;

		public AudioSource AudioSource { get; }
		/// <summary>
		/// Every construction leaves State as Initialized here; on Android it stays Uninitialized
		/// when the device rejects the settings or the recording permission is missing.
		/// </summary>
		public State State { get; private set; } = State.Initialized;
		public RecordState RecordingState { get; private set; } = RecordState.Stopped;

		public AudioRecord (AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
		{
			// Android's AudioRecord also takes stereo and 8-bit or float PCM; only 16-bit mono
			// passes here.
			if (channelConfig != ChannelIn.Mono || audioFormat != Encoding.Pcm16bit)
				throw new ArgumentException ("The stand-in microphone records 16-bit mono only.");
			AudioSource = audioSource;
			sampleRate = sampleRateInHz;
		}

		/// <summary>40 ms of audio, as many devices report.</summary>
		public static int GetMinBufferSize (int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat) => sampleRateInHz * 2 / 25;

		public static string MicrophoneFile => Path.Combine (Preferences.PreferenceManager.DataDirectory, "mic.wav");

		public void StartRecording ()
		{
			samples = File.Exists (MicrophoneFile) ? ReadWav (MicrophoneFile, sampleRate) : new short[0];
			position = 0;
			clock = Stopwatch.StartNew ();
			RecordingState = RecordState.Recording;
		}

		/// <summary>Waits until the bytes asked for have been "spoken", then returns them: the byte count, or an error code when not recording.</summary>
		public int Read (byte[] audioData, int offsetInBytes, int sizeInBytes)
		{
			if (RecordingState != RecordState.Recording)
				return ErrorInvalidOperation;
			int count = sizeInBytes / 2;
			var due = TimeSpan.FromSeconds ((double)(position + count) / sampleRate) - clock.Elapsed;
			if (due > TimeSpan.Zero)
				Thread.Sleep (due);
			if (RecordingState != RecordState.Recording)
				return ErrorInvalidOperation;
			for (int i = 0; i < count; i++, position++) {
				short sample = position < samples.Length ? samples[position] : (short)0;
				audioData[offsetInBytes + 2 * i] = (byte)sample;
				audioData[offsetInBytes + 2 * i + 1] = (byte)(sample >> 8);
			}
			return count * 2;
		}

		/// <summary>
		/// No state check here; Android's stop throws IllegalStateException on an uninitialized
		/// recorder.
		/// </summary>
		public void Stop () => RecordingState = RecordState.Stopped;

		public void Release ()
		{
			Stop ();
			State = State.Uninitialized;
		}

		/// <summary>A 16-bit PCM WAV file's first channel, resampled to <paramref name="rate"/> by nearest sample.</summary>
		static short[] ReadWav (string path, int rate)
		{
			using (var reader = new BinaryReader (File.OpenRead (path))) {
				if (new string (reader.ReadChars (4)) != "RIFF" || reader.ReadInt32 () < 0 || new string (reader.ReadChars (4)) != "WAVE")
					throw new InvalidDataException (path + " is not a WAV file.");
				int channels = 1, fileRate = rate, bits = 16;
				while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length) {
					string id = new string (reader.ReadChars (4));
					int size = reader.ReadInt32 ();
					long next = reader.BaseStream.Position + size + (size & 1);
					if (id == "fmt ") {
						reader.ReadInt16 ();
						channels = reader.ReadInt16 ();
						fileRate = reader.ReadInt32 ();
						reader.ReadInt32 ();
						reader.ReadInt16 ();
						bits = reader.ReadInt16 ();
						if (bits != 16)
							throw new InvalidDataException (path + " is not 16-bit PCM.");
					} else if (id == "data") {
						size = (int)Math.Min (size, reader.BaseStream.Length - reader.BaseStream.Position);
						var frames = new short[size / 2 / channels];
						for (int i = 0; i < frames.Length; i++) {
							frames[i] = reader.ReadInt16 ();
							reader.BaseStream.Seek (2 * (channels - 1), SeekOrigin.Current);
						}
						var result = new short[(long)frames.Length * rate / fileRate];
						for (long i = 0; i < result.Length; i++)
							result[i] = frames[i * fileRate / rate];
						return result;
					}
					reader.BaseStream.Position = next;
				}
				return new short[0];
			}
		}
	}

	public enum AudioSource { Default = 0, Mic = 1 }
	public enum ChannelIn { Mono = 16 }
	public enum Encoding { Pcm16bit = 2 }
	public enum State { Uninitialized = 0, Initialized = 1 }
	public enum RecordState { Stopped = 1, Recording = 3 }
}
