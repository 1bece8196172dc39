/*
 * Keeps one ClientWebSocket connection open and reports its life through static events. Connect
 * starts the connection in the background and returns at once. Once the socket is open, a receive
 * loop joins each message's pieces and raises one event per message until the socket leaves the
 * Open state. Connect and Disconnect each cancel the current token source and replace it, and the
 * receive loop and Send use whichever token is current.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.WebSockets;

namespace Dratavo.ServiceClients
{
	public class WebSocketClient
	{
		/// <summary>
		/// A message longer than this arrives over several reads, which the receive loop joins into
		/// one string.
		/// </summary>
		private const int bufferSize = 1024;

		ClientWebSocket socket;
		CancellationTokenSource tokenSource;

		public string Url { get; private set; }

		/// <summary>
		/// Reports None until a socket has been created.
		/// </summary>
		public WebSocketState State { get { return socket?.State ?? WebSocketState.None; } }
		public ClientWebSocketOptions Options { get { return socket?.Options; } }

		/// <summary>
		/// These events are static, so every instance raises them and the sender is always null.
		/// </summary>
		public static event EventHandler<EventArgs> SocketConnected;
		static void OnConnected()
		{
			SocketConnected?.Invoke(null, EventArgs.Empty);
		}

		public static event EventHandler<SocketDisconnectedEventArgs> SocketDisconnected;
		static void OnDisconnected(DisconnectReason reason)
		{
			SocketDisconnected?.Invoke(null, new SocketDisconnectedEventArgs(reason));
		}

		public static event EventHandler<SocketReceivedDataEventArgs> SocketReceivedData;
		static void OnSocketReceivedData(string message)
		{
			SocketReceivedData?.Invoke(null, new SocketReceivedDataEventArgs(message));
		}

		public static event EventHandler<SocketSentDataEventArgs> SocketSentData;
		static void OnSocketSentData(bool success)
		{
			SocketSentData?.Invoke(null, new SocketSentDataEventArgs(success));
		}

		/// <summary>
		/// Returns before the handshake finishes, so callers should wait for SocketConnected before
		/// calling Send.
		/// </summary>
		public static WebSocketClient Connect(string url)
		{
			var client = new WebSocketClient();
			client.socket = new ClientWebSocket();
			client.Url = url;

			client.ConnectAsync(url);

			return client;
		}

		async void ConnectAsync(string url)
		{
			tokenSource?.Cancel();
			tokenSource = new CancellationTokenSource();
			try
			{
				await socket.ConnectAsync(new Uri(url), tokenSource.Token);
			}
			catch (Exception)
			{
				// A server that can't be reached or refuses the handshake is reported like a lost
				// connection.
				OnDisconnected(DisconnectReason.Unknown);
				return;
			}
			// The loop starts before SocketConnected is raised, so it is already running when
			// handlers are called.
			StartListening();
			OnConnected();
		}

		public void Disconnect()
		{
			Disconnect(DisconnectReason.ClientInitiated, (WebSocketCloseStatus)1004);
		}

		async void Disconnect(DisconnectReason reason, WebSocketCloseStatus? closeStatus)
		{
			try
			{
				// Closes before cancelling, since cancelling a pending receive aborts the socket.
				await socket.CloseAsync(closeStatus ?? WebSocketCloseStatus.NormalClosure, string.Empty, tokenSource.Token);
			}
			catch (Exception)
			{
				// A socket that has already failed has nothing left to close.
			}
			tokenSource?.Cancel();
			tokenSource = new CancellationTokenSource();
			OnDisconnected(reason);
		}

		async void StartListening()
		{
			byte[] buffer = new byte[bufferSize];
			try
			{
				while (socket.State == WebSocketState.Open)
				{
					StringBuilder chunks = new StringBuilder();
					WebSocketReceiveResult result;
					do
					{
						// For example, a 2500-byte message comes back as reads of 1024, 1024 and
						// 452 bytes, and only the last has EndOfMessage set.
						result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), tokenSource.Token);
						if (result.MessageType == WebSocketMessageType.Close)
						{
							// Answers the server's close with a close of our own, passing on the
							// server's status; the answer to our own close ends the loop quietly.
							if (socket.State == WebSocketState.CloseReceived)
							{
								Disconnect(DisconnectReason.ServerInitiated, result.CloseStatus);
							}
							return;
						}
						else
						{
							string message = Encoding.UTF8.GetString(buffer, 0, result.Count);
							chunks.Append(message);
						}
					}
					while (!result.EndOfMessage);
					OnSocketReceivedData(chunks.ToString());
				}
			}
			catch (Exception)
			{
				// Any exception that ends the loop is reported as a disconnect with an Unknown
				// reason.
				OnDisconnected(DisconnectReason.Unknown);
			}
		}

		public async void Send(string message)
		{
			try
			{
				var segment = new ArraySegment<byte>(Encoding.UTF8.GetBytes(message));
				// Sends the whole message as one final frame and reports the outcome through
				// SocketSentData instead of throwing.
				await socket.SendAsync(segment, WebSocketMessageType.Binary, true, tokenSource.Token);
				OnSocketSentData(true);
			} catch (Exception)
			{
				OnSocketSentData(false);
			}
		}

		public enum DisconnectReason
		{
			None,
			ClientInitiated,
			ServerInitiated,
			Dropped,
			Unknown
		}

		public class SocketDisconnectedEventArgs : EventArgs
		{
			public DisconnectReason Reason { get; private set; }

			public SocketDisconnectedEventArgs(DisconnectReason reason)
			{
				Reason = reason;
			}
		}

		public class SocketReceivedDataEventArgs : EventArgs
		{
			public string Message { get; private set; }

			public SocketReceivedDataEventArgs(string message)
			{
				Message = message;
			}
		}

		public class SocketSentDataEventArgs : EventArgs
		{
			public bool Success { get; private set; }

			public SocketSentDataEventArgs(bool success)
			{
				Success = success;
			}
		}
	}
}
