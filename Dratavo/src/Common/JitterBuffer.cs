using System;
using System.Threading;
using System.Collections.Concurrent;
using System.Linq;
using Dratavo.Voice.Contracts;
using Dratavo.Logging;

namespace Common
{
	public class JitterBuffer
	{
		#region Delegates

		public delegate void DelegateDataAvailable(object sender, byte[] packet, int length);

		/// <summary>
		/// Receives the queued voice bytes, or null data with zero length when the expected
		/// sequence is missing; its return value is what OnTimerTick passes to DataAvailable.
		/// </summary>
		public delegate byte[] DelegateDecodePacket(byte[] buffer, int start, int length, bool isLastPacket, bool isFirstPacket);

		#endregion

		#region Events

		/// <summary>
		/// While no handler is attached, OnTimerTick returns at once, so no frames are consumed and
		/// packets pile up until AddPacket starts reporting overflow.
		/// </summary>
		public event DelegateDataAvailable DataAvailable;

		/// <summary>
		/// Raised only on the first empty read after something has played, and never while in
		/// buffering mode.
		/// </summary>
		public event EventHandler Underflow;

		/// <summary>
		/// Raised by AddPacket when an arriving packet could not be stored.
		/// </summary>
		public event EventHandler Overflow;

		public event EventHandler Skip;
		public event EventHandler BufferGrow;
		public event EventHandler BufferShrink;
		public event EventHandler Interpolated;
		#endregion

		#region Enumns

		/// <summary>
		/// Outcome of one tick, deciding whether GrowBuffer, ReduceBuffer or neither runs.
		/// </summary>
		private enum BufferChange
		{
			None,
			Grow,
			Reduce
		}

		#endregion

		#region Properties

		public int Length {
			get { return _buffer.Count; }
		}

		/// <summary>
		/// Returns the current target size, which moves in steps of two, not the configured cap.
		/// </summary>
		public uint Maximum {
			get { return _bufferSize; }
		}

		public uint IntervalInMilliseconds {
			get { return _timerIntervalInMilliseconds; }
		}

		private readonly LogCategory Logger;

		#endregion

		#region Global Fields

		private readonly DelegateDecodePacket _decodeDelegate;

		/// <summary>
		/// The absolute minimum buffer size. This size plus any growth due to overruns will
		/// determine when the buffer begins playback.
		/// </summary>
		private const uint AbsoluteMinBufferSize = 4;

		private readonly object _sender = null;
		/// <summary>
		/// Upper limit for growth; the constructor replaces this default.
		/// </summary>
		private readonly uint _maxBufferSize = 16;

		/// <summary>
		/// The current buffer size - will grow or shrink depending on the status of the buffer.
		/// </summary>
		private uint _bufferSize = AbsoluteMinBufferSize;

		/// <summary>
		/// The minimum buffer size allowed - a user may suffer poor quality in their playback if
		/// they start on a high ping, bandwidth limited connection, and then move off of such a connection.
		/// Keeping a max buffer size may prevent them from suffering from reduced quality in their playback.
		/// 
		/// Note: Buffer size does not shrink below absolute minimum,
		/// so buffer will never start playback with a size smaller than that.
		/// </summary>
		private uint _minBufferSize = AbsoluteMinBufferSize;

		/// <summary>
		/// Only reported through IntervalInMilliseconds; the pace of playback is set by whoever
		/// calls OnTimerTick.
		/// </summary>
		private readonly uint _timerIntervalInMilliseconds = 40;

		/// <summary>
		/// Keying by sequence number lets out-of-order arrivals sit in any order, because
		/// GetNextFrame always looks up the next number or takes the smallest key.
		/// </summary>
		private readonly ConcurrentDictionary<uint, TransmitNotification> _buffer = new ConcurrentDictionary<uint, TransmitNotification>();

		/// <summary>
		/// Whether or not the jitter buffer buffer has suffered an underflow, forcing it to reset itself.
		/// When true, it will force jitter buffer to return to the buffering state, and to fill up before playback.
		/// </summary>
		private bool _underflow = true;

		/// <summary>
		/// Whether or not the jitter buffer buffer has suffered an overflow condition.
		/// When true, it will force the jitter buffer to grow its buffer size.
		/// </summary>
		private bool _overflow = false;

		/// <summary>
		/// Whether or not the jitter buffer buffer suffered from a skip in the packet sequence.
		/// When true, it will force the jitter buffer to grow in size.
		/// </summary>
		private bool _sequenceSkip = false;

		/// <summary>
		/// When true, the next GetNextFrame rebases _lastPlayedSequence to just below the lowest
		/// queued sequence; it is set at start and on every underflow.
		/// </summary>
		private bool _reset = true;

		/// <summary>
		/// Zero means nothing has played yet; AddPacket rejects any sequence at or below this
		/// value.
		/// </summary>
		private uint _lastPlayedSequence = 0;

		/// <summary>
		/// Tracks the number of times that a skip has occurred.
		/// </summary>
		private int _skipCount = 0;

		/// <summary>
		/// Indicates whether or not buffer is buffering.
		/// </summary>
		private bool _isBuffering = true;

		/// <summary>
		/// Shrinking needs two minutes since the last growth attempt and at least ten seconds since
		/// the last reduction attempt.
		/// </summary>
		private readonly TimeSpan _bufferReductionHealthInterval = TimeSpan.FromMinutes(2);
		private readonly TimeSpan _bufferReductionInterval = TimeSpan.FromSeconds(10);

		/// <summary>
		/// Used for throttling buffer growth events.
		/// For every time we have a buffer problem, increment this counter.  Then we grow the buffer, but only if
		/// some number of problems have happened, and if last time we had a problem was relatively recent.
		/// </summary>
		private int _growthCounter = 0;

		/// <summary>
		/// How long in between buffer growth (based on underflow, sequence skip, or overflow).
		/// </summary>
		private readonly TimeSpan _bufferGrowthInterval = TimeSpan.FromSeconds(2);
		#endregion

		#region Task Fields

		private bool _isTransmitting = false;

		#endregion

		#region Timer Fields

		private DateTime _lastReduceEvent = DateTime.MinValue;

		/// <summary>
		/// Stays null until the first growth attempt, so ReduceBuffer skips the two-minute health
		/// wait before then.
		/// </summary>
		private DateTime? _lastGrowthEvent;

		/// <summary>
		/// Counts frames handed to the decode delegate, real or interpolated.
		/// </summary>
		private long _counter = 0;

		#endregion

		#region Constructors

		/// <summary>
		/// Starts in underflow with a reset pending, so playback waits for half the target size to
		/// arrive; the reduction clock starts now, so nothing shrinks within the first ten seconds.
		/// </summary>
		public JitterBuffer(object sender, uint initialSizeBufferSize, uint maxBufferSize, uint timerIntervalInMilliseconds, string logDescription,
			DelegateDecodePacket decodeDelegate)
		{
			Logger = new LogCategory("JitterBuffer - " + logDescription) {
				DebugLevel = LogLevel.Debug,
				AlphaLevel = LogLevel.Debug,
			};
			// Sizes below 2 are rejected with a plain Exception before any field is set.
			if (initialSizeBufferSize < 2) {
				throw new Exception("Wrong Arguments. Minimum buffer size is 2.");
			}

			_decodeDelegate = decodeDelegate;
			_sender = sender;
			_bufferSize = initialSizeBufferSize;
			_maxBufferSize = maxBufferSize;
			_timerIntervalInMilliseconds = timerIntervalInMilliseconds;
			_underflow = true;
			_lastReduceEvent = DateTime.UtcNow;
			Init();
		}

		#endregion

		#region Non-Public Methods

		private void Init()
		{
			InitTimer();
		}

		private void InitTimer()
		{
		}

		#endregion

		#region Methods

		public void Start()
		{
		}

		public void Dispose()
		{
		}

		public bool IsTransmitting {
			get { return _isTransmitting; }
			set {
				_isTransmitting = value;
				Logger.Info("Updating Jitter buffer IsTransmitting to: " + value);
			}
		}

		/// <summary>
		/// Produces at most one frame per call; every exception is logged and swallowed so the
		/// caller's loop keeps running.
		/// </summary>
		public void OnTimerTick()
		{
			try {
				if (DataAvailable == null) {
					return;
				}

				// Take local variables so that multiple threads do not get messed up on checking for
				// values that could change from changing a _ variable first, and then the local variable.

				bool isTransmitting = IsTransmitting;
				bool isUnderflow = _underflow;

				// Playback mode falls back to buffering when transmission stops or an underflow is
				// pending; the next stored packet in AddPacket switches it off again.
				if (!_isBuffering) {
					if (!isTransmitting || isUnderflow) {
						// Echo -- enable buffering mode but don't write anything -- next packet will enable buffering receive.
						_isBuffering = true;
					}
				}

				byte[] data = null;
				// A failed fetch leaves data null, and the rest of the tick then treats it like an
				// empty read.
				try {
					data = GetNextFrame();
				} catch (Exception e) {
					Logger.Error(e, "Failed to get next frame!");
				}

				// Determine our buffer change based on what we retrieved
				BufferChange change = BufferChange.None;
				string bufferingReason = null;

				// Any frame the delegate returned, including an interpolated one, counts as
				// healthy delivery unless GetNextFrame just flagged a skip.
				if (data != null) {
					DataAvailable(_sender, data, data.Length);
					if (!_sequenceSkip) {
						change = BufferChange.Reduce;
					}

				} else {
					// Uses the underflow value read before GetNextFrame, so the tick that first
					// finds the buffer empty still requests growth, while later empty ticks do
					// not.
					if (!_isBuffering && !isUnderflow) {
						bufferingReason = "A buffer underflow was detected.";
						change = BufferChange.Grow;
					}
				}

				// A skip overrides a Reduce decision even when a frame was delivered.
				if (_sequenceSkip && !_isBuffering) {
					bufferingReason = "A skip in packet sequence was detected.";
					change = BufferChange.Grow;
				}

				// Why nothing returned? Sequence skip, or underflow! Look at this and determine health of buffer.
				switch (change) {
				case BufferChange.Grow:
					GrowBuffer(bufferingReason);
					break;
				case BufferChange.Reduce:
					ReduceBuffer();
					break;
				}
			} catch (Exception e) {
				Logger.Error(e, "Failed to retrieve packet from jitter buffer!");
			}
		}

		/// <summary>
		/// Shrinks by two only past three gates: above the minimum, two minutes since the last
		/// growth attempt, and ten seconds since the last reduction attempt. For example, size 8,
		/// minimum 6 and both waits passed gives 6, and the next call stops at the first gate.
		/// </summary>
		private void ReduceBuffer()
		{
			// Steady packet health is detected -- can reduce buffer size.
			if (_bufferSize == _minBufferSize) {
				return;
			}

			if (_lastGrowthEvent.HasValue) {
				if (DateTime.UtcNow.Subtract(_lastGrowthEvent.Value) < _bufferReductionHealthInterval) {
					// Not enough time elapsed since last growth event to consider reducing.
					return;
				}
			}

			if (DateTime.UtcNow.Subtract(_lastReduceEvent) < _bufferReductionInterval) {
				// Not enough time elapsed since last reduce & not enough of this packets to show buffer health.
				return;
			}

			// Stamped before the size check, so a refused step still restarts the ten-second wait.
			_lastReduceEvent = DateTime.UtcNow;

			// With size 5 and minimum 4, 3 falls below the minimum, so the size stays at 5.
			uint newSize = _bufferSize - 2;
			if (newSize < _minBufferSize) {
				return;
			}
			Logger.Info("Buffer optimization detected. Decreasing size of jitter buffer to " + newSize + " frames.");
			_bufferSize = newSize;
		}

		/// <param name="bypassThrottle">Setting to true bypasses the throttle - use when buffer is not even starting.</param>
		private void GrowBuffer(string reason, bool bypassThrottle = false)
		{
			// Growing -- indicates bad things are happening with buffering - throttle this growth so that we don't adjust too fast.

			if (_bufferSize >= _maxBufferSize) {
				return;
			}

			// Non-bypassed growth is ignored within two seconds of the previous attempt; throttled
			// calls return before touching the counter or the timestamp.
			if (!bypassThrottle && _lastGrowthEvent.HasValue) {
				if (DateTime.UtcNow.Subtract(_lastGrowthEvent.Value) < _bufferGrowthInterval) {
					// Event is too recent -- not going to grow.
					return;
				}
			}

			// On the first attempt ever, the stamp is now, so timeSinceLast is zero and passes the
			// one-minute check below.
			if (_lastGrowthEvent == null) {
				_lastGrowthEvent = DateTime.UtcNow;
			}

			// Use local timespan to execute & log before re-assigning the growth event to current time.
			var timeSinceLast = DateTime.UtcNow.Subtract(_lastGrowthEvent.Value);

			// This counter gets incremented for each growth attempt.
			int growthCounter = Interlocked.Increment(ref _growthCounter);

			// Stamped on every attempt that gets this far, even one that ends up not growing,
			// which also restarts the two-minute wait in ReduceBuffer.
			_lastGrowthEvent = DateTime.UtcNow;

			// Grow the buffer.
			uint newSize = _bufferSize + 2;

			// With size 15 and cap 16, 17 exceeds the cap, so the size stays at 15.
			if (newSize > _maxBufferSize) {
				return;
			}

			// After the increment the counter is always at least 1, so apart from bypass this
			// grows only when the previous attempt was less than a minute ago. After a quiet spell
			// of 90 seconds, one attempt only records the time, and the next attempt within a
			// minute grows.
			if (bypassThrottle || (growthCounter >= 1 && timeSinceLast.TotalMinutes < 1)) {
				Logger.Info("Growing size of buffer: " + reason + ". Increasing size of jitter buffer to " + newSize + " frames.");

				_bufferSize = newSize;

				// The minimum ratchets up: growing from 8 to 10 raises it to 8, and ReduceBuffer
				// can then never go below 8.
				uint newMin = newSize - 2;
				if (newMin >= AbsoluteMinBufferSize && newMin > _minBufferSize) {
					Logger.Info("Increasing minimum size of jitter buffer to " + newMin + " frames.");
					_minBufferSize = newMin;
				}

				Interlocked.Exchange(ref _growthCounter, 0);

				var handler = BufferGrow;
				if (handler != null) {
					handler(this, null);
				}
			}
		}

		/// <summary>Puts the speach data into the jitter buffer.</summary>
		/// <param name="arrivingPacket">Packet of speach data.</param>
		public void AddPacket(TransmitNotification arrivingPacket)
		{
			try {
				// Check first if this is an old packet - if so, it won't be added to the buffer.
				if (arrivingPacket.SequenceNumber <= _lastPlayedSequence) {
					Logger.Warn("Received late arriving packet! Seq number is: " + arrivingPacket.SequenceNumber +
						". Last played seq is: " + _lastPlayedSequence);
					return;
				}

				// Check now if this packet was a duplicate
				if (_buffer.ContainsKey(arrivingPacket.SequenceNumber)) {
					Logger.Warn("Received duplicate packet! Seq number is: " + arrivingPacket.SequenceNumber + ". Last played seq is: " +
						_lastPlayedSequence);
					return;
				}

				// Check if this packet overran the current buffer ---	
				// Buffer has grown, but is STILL overflowing - this condition indicates a long burst of packets with no statistical decay,
				// which would cause a continuous stream of res1_nctes, which must be returned immediately.
				// If buffer has grown, but still overflowing -- the size of the buffer needs increased to handle continuous arrival of packets being dumped out.
				// The actual growth event won't occur because the buffer is still overflowing.
				// So overflow + no statstical decay for x amount of time + buffer overflow -> grow and return the arriving packet immediately.
				if (_overflow) {
					var keys = _buffer.Keys.ToArray();
					GrowBuffer("A buffer overflow was detected.", bypassThrottle: true);
					Logger.Warn("Overflow continues to occur, with " + _buffer.Count + " packets in the queue!", new {
						arrivingSequence = arrivingPacket.SequenceNumber,
						lastPlayedSequence = _lastPlayedSequence,
						internalBufferKeys = keys
					});
					return;
				}

				// Check if this packet will overflow, but only if buffer isn't already overflowing
				if (_buffer.Count >= _bufferSize) {
					GrowBuffer("A buffer overflow was detected.", bypassThrottle: true);
				}

				// Add to buffer and it will be returned as requested (next playback timer event or decode, etc.)
				if (_buffer.Count <= _bufferSize) {
					_buffer.TryAdd(arrivingPacket.SequenceNumber, arrivingPacket);

					// The first stored packet leaves buffering mode, so later empty reads count as
					// underflow.
					if (_isBuffering) {
						_isBuffering = false;
					}

				} else {
					// Packet has overflowed - client is most likely to experience latency: starting to receive audio new
					// They won't skip cached audio, but they will experience latency due to packet sitting at the back of the queue.

					var overflowHandler = Overflow;
					if (overflowHandler != null) {
						overflowHandler(this, null);
					}

					// The arriving packet is not stored, and later arrivals are dropped by the
					// check near the top.
					_overflow = true; // Flag buffer to check whether overflow has occurred.
					Logger.Warn("Overflow occured, with " + _buffer.Count + " packets in the queue!", new {
						arrivingSequence = arrivingPacket.SequenceNumber,
						lastPlayedSequence = _lastPlayedSequence
					});
				}
			} catch (Exception e) {
				Logger.Error(e, "Failed to add packet to jitter buffer!");
			}
		}

		public byte[] GetNextFrame()
		{
			if (_buffer.Count == 0) {
				// Buffer is empty. If a sequence has already been played, this may indicate
				// an underflow of the buffer, so issue the underflow event.

				if (!_isBuffering) {
					Logger.Debug("Buffer is empty.");
				}

				// Nothing is queued, so any pending overflow is over.
				_overflow = false;

				// Before anything has played, an empty read is only waiting for the first packet.
				if (_lastPlayedSequence > 0) {
					if (!_underflow) {
						// Only raise underflow event if not already during an underflow.
						_underflow = true;
						// Playback will restart from whatever is lowest once enough packets arrive
						// again.
						_reset = true;
						if (!_isBuffering) {
							// But, if we're actively buffering, underflow is 100% expected, and we have an event listener on it for statistics, don't fire the event.
							var underflow = Underflow;
							if (underflow != null) {
								underflow(this, null);
							}
						}
					}
				}

				return null;
			}

			if (_overflow) {
				// With a target of 10, overflow clears once 5 or fewer packets remain.
				if (_buffer.Count <= (_bufferSize / 2)) {
					_overflow = false;
				}
			}

			bool isFirst = false;

			// We are in recovery from an underflow. We need 1/2 of the buffer full to start getting audio again.
			// Clear the underflow flag when buffer has at least half of the buffer in it.
			if (_underflow) {
				// We should not recover from underflow until 1/2 of the buffer is full!
				if (_buffer.Count < _bufferSize / 2) {
					if (!_isBuffering) {
						Logger.Debug("Buffer is in underflow - returning null");
					}
					return null;
				}

				// Underflow is repaired, ready to return audio!
				_underflow = false;
				isFirst = true;
			}

			// Play back of buffer should not begin until 1/2 full.
			uint lowestSequence = _buffer.Keys.Min();

			// Reset - could be first transmission or returning after underflow.
			if (_reset) {
				// With 100 as the lowest queued sequence, this becomes 99 and the increment below
				// plays 100.
				_lastPlayedSequence = lowestSequence - 1;
				_reset = false;
				isFirst = true;
				Logger.Debug("Resetting last played sequence to " + _lastPlayedSequence);
			} else {
				// Handle a large skip in packet sequences -
				// Upon arrival of packets late (several packets too late, well after next sequence should have played, but
				// still within overall jitter buffer reorder time), playback should restart with the first packet in the
				// buffer and not wait as it might for sequential playback
				if (lowestSequence - _lastPlayedSequence > AbsoluteMinBufferSize) {
					uint logLastPlayed = _lastPlayedSequence;
					_lastPlayedSequence = lowestSequence - 2; // We will play the lowest sequence, so don't record it as played here.
					isFirst = true;
					Logger.Warn("Discovered large skip in packet sequence. Skipping from " + logLastPlayed + " to " + (_lastPlayedSequence + 1));
				}
			}

			// Increment our last played sequence.
			uint currentSequence = ++_lastPlayedSequence;
			Logger.Trace("Getting next sequence: " + currentSequence);

			// Sequence skip! The sequence isn't in the buffer and must be grown.
			if (!_buffer.ContainsKey(currentSequence)) {
				// Flag for skip event (check will be done in timer loop - is buffer outgrowing skips? If not, more growth is triggered)
				_sequenceSkip = true;
				int skipCounter = Interlocked.Increment(ref _skipCount);
				// Log every 10th skip - keeps from spamming the log & incurring performance issues, but gets everyone's attention out of the gate.
				if (skipCounter % 10 == 0) {
					var keys = _buffer.Keys.ToArray();
					Logger.Warn("Jitter buffer has experienced multiple skips in the packet sequence.", new {
						totalSkips = skipCounter,
						internalBufferKeys = keys,
						currentSequence = currentSequence
					});
				}
				var handler = Skip;
				if (handler != null) {
					handler(this, null);
				}
			} else {
				_sequenceSkip = false;
			}

			TransmitNotification packet;

			// Clear old packets out if there are any. This fix is meant to eliminate the endless chain of invalid packets.
			var invalidPackets = _buffer.Keys.Where(p => p < currentSequence).ToArray();
			if (invalidPackets.Any()) {
				Logger.Warn("Removing invalid packets from buffer", new {
					invalidKeys = invalidPackets,
					currentSequence = currentSequence
				});
				foreach (var key in invalidPackets) {
					TransmitNotification removed;
					_buffer.TryRemove(key, out removed);
				}
			}

			// If no packets have ben played yet, this is the first packet
			if (_counter < 1) {
				isFirst = true;
			}

			if (_buffer.TryRemove(currentSequence, out packet)) {
				// This clause indicates a normal dequeue where a frame is available.

				// Indicate if this is last packet during an ongoing transmission.
				// If not transmitting and buffer is empty, when this packet returns we
				// should notify that it is the last packet.
				bool isLast = (_buffer.Count == 0) && !IsTransmitting;

				_counter++;
				return _decodeDelegate(packet.VoiceData, 0, packet.VoiceData.Length, isLast, isFirst);

			} else {
				// This clause indicates that a frame is NOT available!
				// Interpolae at this point!
				// You can choose to have your decodePacket routine to check for the length
				// of the buffer and reinitialize a/v decoders, etc.
				// Also this class can be modified to internally performed interpolation, but I think
				// it would bloat.

				Logger.Debug("Playing interpolated frame for sequence " + currentSequence);
				var interpolated = Interpolated;
				if (interpolated != null) {
					interpolated(this, null);
				}

				_counter++;
				return _decodeDelegate(null, 0, 0, false, isFirst);
			}
		}
		#endregion
	}
}
