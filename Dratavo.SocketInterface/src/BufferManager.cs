/*
 * Carves one large byte array into equal slices and gives a slice to each SocketAsyncEventArgs, so
 * all sockets share one allocation. SetBuffer reuses an offset from the free stack when one is
 * available and otherwise takes the next unused slice.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;

namespace Dratavo.SocketInterface
{
    public class BufferManager
    {
        #region Fields

        private readonly int _totalBufferSize;
        private readonly int _socketBufferSize;
        private readonly byte[] _buffer;
        private readonly ConcurrentStack<int> _freeIndexPool;
        
        private int _currentIndex;

        public BufferManager(int totalBytes, int bufferSize)
        {
            _totalBufferSize = totalBytes;
            _currentIndex = 0;
            _socketBufferSize = bufferSize;
            _freeIndexPool = new ConcurrentStack<int>();
            _buffer = new byte[_totalBufferSize];
        }

        #endregion

        /// <summary>
        /// Throws when every slice is taken. Example: 2048 total bytes in 512-byte slices yields
        /// offsets 0, 512, 1024 and 1536, since 1536 is not above 2048 - 512; the fifth call sees
        /// 2048 and throws. Channel processors use 512 bytes from a slice's offset, so slices
        /// smaller than that would overlap.
        /// </summary>
        public bool SetBuffer(SocketAsyncEventArgs args)
        {
            if (_freeIndexPool.Count > 0)
            {
                var result = 0;
                if (!_freeIndexPool.TryPop(out result))
                {
                    throw new Exception("No buffer could be allocated!");
                }

                args.SetBuffer(_buffer, result, _socketBufferSize);
            }
            else
            {
                if ((_totalBufferSize - _socketBufferSize) < _currentIndex)
                {
                    throw new Exception("No buffer could be allocated! Buffer Size: " + _totalBufferSize + ", Current Index: " + _currentIndex);
                }

                args.SetBuffer(_buffer, _currentIndex, _socketBufferSize);
                _currentIndex += _socketBufferSize;
            }

            return true;
        }
    }
}
