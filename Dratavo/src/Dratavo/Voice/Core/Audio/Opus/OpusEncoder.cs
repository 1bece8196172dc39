using System;
using System.Runtime.InteropServices;

namespace Dratavo.Voice.Core.Audio.Opus
{
	/// <summary>
	/// Encodes 16-bit PCM frames to Opus packets with libopus. Not thread safe: one thread encodes.
	/// </summary>
	public class OpusEncoder : IDisposable
	{
		const string Lib = "libopus.so.0";
		[DllImport (Lib)] static extern IntPtr opus_encoder_create (int fs, int channels, int application, out int error);
		[DllImport (Lib)] static extern int opus_encode (IntPtr st, byte[] pcm, int frameSize, byte[] data, int maxDataBytes);
		[DllImport (Lib)] static extern int opus_encoder_ctl (IntPtr st, int request, int value);
		[DllImport (Lib)] static extern void opus_encoder_destroy (IntPtr st);

		/// <summary>OPUS_SET_INBAND_FEC_REQUEST; the Ctl enum carries only the requests it has names for.</summary>
		const int SetInbandFecRequest = 4012;

		IntPtr _encoder;
		readonly int _channels;

		OpusEncoder (IntPtr encoder, int channels)
		{
			_encoder = encoder;
			_channels = channels;
		}

		/// <summary>
		/// Creates an encoder for PCM at the given rate and channel count. With forward error correction,
		/// each packet also carries a coarse copy of the previous frame, tuned for 10% expected loss.
		/// </summary>
		public static OpusEncoder Create (int inputSamplingRate, int inputChannels, Application application, bool forwardErrorCorrection)
		{
			int error;
			var encoder = opus_encoder_create (inputSamplingRate, inputChannels, (int)application, out error);
			if (error != 0)
				throw new InvalidOperationException ("opus_encoder_create failed with error " + error);
			if (forwardErrorCorrection) {
				opus_encoder_ctl (encoder, SetInbandFecRequest, 1);
				opus_encoder_ctl (encoder, (int)Ctl.OPUS_SET_PACKET_LOSS_PERC_REQUEST, 10);
			}
			return new OpusEncoder (encoder, inputChannels);
		}

		/// <summary>
		/// Encodes the first <paramref name="length"/> bytes of <paramref name="pcm"/> (one frame of 2.5 to 60 ms)
		/// into <paramref name="output"/>; returns the packet's byte count, or a negative libopus error code.
		/// </summary>
		public int Encode (byte[] pcm, int length, byte[] output)
		{
			lock (this)
				return _encoder == IntPtr.Zero ? -7 : opus_encode (_encoder, pcm, length / 2 / _channels, output, output.Length);
		}

		public void Dispose ()
		{
			lock (this) {
				if (_encoder != IntPtr.Zero)
					opus_encoder_destroy (_encoder);
				_encoder = IntPtr.Zero;
			}
			GC.SuppressFinalize (this);
		}

		~OpusEncoder () { Dispose (); }
	}
}
