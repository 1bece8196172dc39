// Stands in for Android.Media.AudioManager and the audio effects: the device's audio routing switches; no effect runs.
namespace Android.Media
{
	public class AudioManager : Java.Lang.Object
	{
		/// <summary>The one audio system of the device, as Context.GetSystemService (AudioService) returns it.</summary>
		internal static readonly AudioManager Device = new AudioManager ();

		public bool SpeakerphoneOn { get; set; }
		public bool WiredHeadsetOn { get; set; }
	}
}

namespace Android.Media.Audiofx
{
	public abstract class AudioEffect
	{
		public void Release () { }
	}

	public class NoiseSuppressor : AudioEffect { }
	public class AcousticEchoCanceler : AudioEffect { }
	public class AutomaticGainControl : AudioEffect { }
}
