using System;
using System.Threading;

namespace Common
{
    /// <summary>
    /// A fixed-size byte ring between one writer and one reader. Writing past its size drops the oldest bytes,
    /// so playback never lags more than the buffer holds; reading waits briefly for bytes to arrive.
    /// </summary>
    internal class CircularBuffer
    {
        private readonly byte[] _data;
        private int _start;
        private int _count;

        public CircularBuffer(int size)
        {
            _data = new byte[size];
        }

        public void Write(byte[] buffer, int offset, int length)
        {
            lock (_data)
            {
                // Only the newest bytes that fit are kept.
                if (length > _data.Length)
                {
                    offset += length - _data.Length;
                    length = _data.Length;
                }

                int overflow = _count + length - _data.Length;
                if (overflow > 0)
                {
                    _start = (_start + overflow) % _data.Length;
                    _count -= overflow;
                }

                for (int end = (_start + _count) % _data.Length, copied = 0; copied < length; )
                {
                    int chunk = Math.Min(length - copied, _data.Length - end);
                    Buffer.BlockCopy(buffer, offset + copied, _data, end, chunk);
                    copied += chunk;
                    end = (end + chunk) % _data.Length;
                }

                _count += length;
                Monitor.PulseAll(_data);
            }
        }

        /// <summary>
        /// Copies up to <paramref name="count"/> bytes into <paramref name="buffer"/>, waiting up to 100 ms for
        /// any to arrive; returns how many were copied (0 when none came).
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            lock (_data)
            {
                if (_count == 0)
                {
                    Monitor.Wait(_data, 100);
                }

                int read = Math.Min(count, _count);
                for (int copied = 0; copied < read; )
                {
                    int chunk = Math.Min(read - copied, _data.Length - _start);
                    Buffer.BlockCopy(_data, _start, buffer, offset + copied, chunk);
                    copied += chunk;
                    _start = (_start + chunk) % _data.Length;
                }

                _count -= read;
                return read;
            }
        }
    }
}
