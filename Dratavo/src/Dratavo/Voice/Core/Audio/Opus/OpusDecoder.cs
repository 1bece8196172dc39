using System;
using System.Runtime.InteropServices;

namespace Dratavo.Voice.Core.Audio.Opus
{
	/// <summary>
	/// Decodes Opus packets to 16-bit PCM with libopus. Dispose and Decode may come from different threads.
	/// </summary>
	public class OpusDecoder : IDisposable
	{
		const string Lib = "libopus.so.0";
		[DllImport (Lib)] static extern IntPtr opus_decoder_create (int fs, int channels, out int error);
		[DllImport (Lib)] static extern int opus_decode (IntPtr st, byte[] data, int len, byte[] pcm, int frameSize, int decodeFec);
		[DllImport (Lib)] static extern int opus_decoder_ctl (IntPtr st, int request, out int value);
		[DllImport (Lib)] static extern void opus_decoder_destroy (IntPtr st);

		IntPtr _decoder;
		readonly int _channels;
		readonly int _maxFrameSamples;
		readonly bool _concealLostFrames;

		OpusDecoder (IntPtr decoder, int channels, int maxFrameSamples, bool concealLostFrames)
		{
			_decoder = decoder;
			_channels = channels;
			_maxFrameSamples = maxFrameSamples;
			_concealLostFrames = concealLostFrames;
		}

		/// <summary>
		/// Creates a decoder giving <paramref name="bitsPerSample"/>-bit PCM (libopus gives 16) at the given
		/// rate and channel count, for packets of at most <paramref name="maxFrameMilliseconds"/>. With
		/// <paramref name="concealLostFrames"/>, a missing packet (null data) decodes to libopus' loss concealment.
		/// </summary>
		public static OpusDecoder Create (int outputSampleRate, int outputChannels, int bitsPerSample, double maxFrameMilliseconds, bool concealLostFrames)
		{
			if (bitsPerSample != 16)
				throw new ArgumentOutOfRangeException ("bitsPerSample", "Opus decodes to 16-bit PCM only.");
			int error;
			var decoder = opus_decoder_create (outputSampleRate, outputChannels, out error);
			if (error != 0)
				throw new InvalidOperationException ("opus_decoder_create failed with error " + error);
			return new OpusDecoder (decoder, outputChannels, (int)(outputSampleRate * maxFrameMilliseconds / 1000), concealLostFrames);
		}

		/// <summary>
		/// Decodes the first <paramref name="length"/> bytes of a packet (null for a lost one). On success
		/// <paramref name="decodedLength"/> is the count of PCM bytes at the start of the returned array;
		/// otherwise it is zero or a negative libopus error code and null is returned.
		/// </summary>
		public byte[] Decode (byte[] opusData, int length, out int decodedLength)
		{
			lock (this) {
				decodedLength = -7; // OPUS_INVALID_STATE
				if (_decoder == IntPtr.Zero || (opusData == null && !_concealLostFrames))
					return null;
				int frameSize = _maxFrameSamples;
				// A lost packet is concealed for as long as the last one lasted.
				if (opusData == null && opus_decoder_ctl (_decoder, (int)Ctl.OPUS_GET_LAST_PACKET_DURATION_REQUEST, out int last) == 0 && last > 0)
					frameSize = Math.Min (last, _maxFrameSamples);
				var pcm = new byte[_maxFrameSamples * _channels * 2];
				int samples = opus_decode (_decoder, opusData, opusData == null ? 0 : length, pcm, frameSize, 0);
				decodedLength = samples > 0 ? samples * _channels * 2 : samples;
				return samples > 0 ? pcm : null;
			}
		}

		public void Dispose ()
		{
			lock (this) {
				if (_decoder != IntPtr.Zero)
					opus_decoder_destroy (_decoder);
				_decoder = IntPtr.Zero;
			}
			GC.SuppressFinalize (this);
		}

		~OpusDecoder () { Dispose (); }
	}
}
