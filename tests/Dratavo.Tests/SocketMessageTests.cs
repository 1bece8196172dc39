/*
 * Exercises the message layer: contracts become messages made of a header and a body and are read
 * back plain and AES-encrypted, and message type IDs come from a MurmurHash2 of the type name.
 * ClientSocketInterface is then run against a raw TCP socket from a TcpListener and against a
 * UdpClient, both on loopback. The network tests listen on port 0 so the OS picks a free port.
 * They wait with timeouts on BlockingCollections that the client's events fill, and stop the
 * listener at the end.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using ProtoBuf;
using Xunit;

namespace Dratavo.Tests
{
    /// <summary>
    /// EncryptedContract makes ToMessage(id, key) encrypt the body; TestContract is sent without a
    /// key and stays plain.
    /// </summary>
    [ProtoContract, EncryptedContract]
    public class SecretNote : Contract<SecretNote>
    {
        [ProtoMember(1)]
        public string Text { get; set; }
    }

    [Collection("ContractSerializer")]
    public class SocketMessageTests
    {
        /// <summary>
        /// Gives the bytes a message has on the wire, header first and then body; they are fed to
        /// Message.FromIncoming or sent on raw sockets.
        /// </summary>
        private static byte[] Bytes(Message message) => message.Header.GetBytes().Concat(message.GetBody()).ToArray();

        [Fact]
        public void AContractBecomesAMessageAndIsReadBackPlainAndEncrypted()
        {
            var plain = new TestContract { Message = new byte[] { 1, 2, 3 } }.ToMessage(42);
            var header = Message.FromIncoming();
            // AddHeaderData returns the number of header bytes it used, 13 here. After that the
            // parsed header gives the client ID, the message type and the serialized flag.
            Assert.Equal(13, header.AddHeaderData(Bytes(plain), 0));
            Assert.Equal(42, header.Header.ClientID);
            Assert.Equal(Contract<TestContract>.MessageType, header.Header.MessageType);
            Assert.True(header.Header.IsSerialized);
            Assert.Equal(new byte[] { 1, 2, 3 }, TestContract.FromMessage(plain).Message);

            var key = Aes.Create();
            var peer = Aes.Create();
            // The peer receives only the key and keeps its own IV, so decryption cannot rely on a
            // shared IV.
            peer.Key = key.Key;
            var sealedMessage = new SecretNote { Text = "hello" }.ToMessage(1, key);
            // The encrypted body, read as ASCII, must not contain the plain text.
            Assert.DoesNotContain("hello", System.Text.Encoding.ASCII.GetString(sealedMessage.GetBody()));
            Assert.Equal("hello", SecretNote.FromMessage(sealedMessage, peer).Text);
            // The next message gets a fresh IV, and the reader takes it from the message.
            Assert.Equal("again", SecretNote.FromMessage(new SecretNote { Text = "again" }.ToMessage(1, key), peer).Text);
        }

        [Fact]
        public void MessageTypeIdsAreStableMurmurHashesOfTheTypeName()
        {
            var name = System.Text.Encoding.ASCII.GetBytes(typeof(TestContract).FullName);
            // The type ID is MurmurHash2 over the ASCII bytes of the full type name with seed 1,
            // cast to int.
            Assert.Equal((int)Dratavo.MurmurHash.MurmurHash2.GetHashCode(ref name, name.Length, 1), Contract<TestContract>.MessageType);
            Assert.NotEqual(Contract<TestContract>.MessageType, Contract<Handshake>.MessageType);
            var copy = (byte[])name.Clone();
            // Hashing a copy gives the same value, so the result depends on the bytes and not on
            // the array instance. Leaving out the last byte changes it, so the length argument is
            // used.
            Assert.Equal(Dratavo.MurmurHash.MurmurHash2.GetHashCode(ref copy, copy.Length, 1), Dratavo.MurmurHash.MurmurHash2.GetHashCode(ref name, name.Length, 1));
            Assert.NotEqual(Dratavo.MurmurHash.MurmurHash2.GetHashCode(ref name, name.Length - 1, 1), Dratavo.MurmurHash.MurmurHash2.GetHashCode(ref name, name.Length, 1));
        }

        [Fact]
        public void ClientSocketInterfaceSendsAndReceivesMessagesSplitOverSeveralReads()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var received = new BlockingCollection<TestContract>();
            using (var client = new ClientSocketInterface(IPAddress.Loopback, port, ClientSocketOptions.HandshakesEnabled))
            {
                // The message is disposed once its handlers return, so it is read inside the handler.
                client.MessageReceived += (s, e) => received.Add(TestContract.FromMessage(e.Message));
                Assert.True(client.Connect(2000));
                using (var server = listener.AcceptSocket())
                {
                    client.SendContract(new TestContract { Message = new byte[] { 9 } });
                    // Reads at most 64 bytes in one Receive. The header is parsed from the start
                    // and the bytes after it are added as the body; IsReceiveComplete then shows
                    // that this one read held the whole small message.
                    var incoming = new byte[64];
                    var count = server.Receive(incoming);
                    var sent = Message.FromIncoming();
                    var used = sent.AddHeaderData(incoming, 0);
                    sent.AddIncomingData(incoming.Take(count).ToArray(), used);
                    Assert.True(sent.IsReceiveComplete);
                    Assert.Equal(new byte[] { 9 }, TestContract.FromMessage(sent).Message);

                    // Two messages, cut so that the header and the body of each arrive in separate reads.
                    var big = new TestContract { Message = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray() }.ToMessage();
                    var small = new TestContract { Message = new byte[] { 7 } }.ToMessage();
                    var stream = Bytes(big).Concat(Bytes(small)).ToArray();
                    // The 50 ms pauses between sends give the client the chunks in separate reads,
                    // so it has to rebuild messages whose parts arrive at different times.
                    foreach (var cut in new[] { 5, 600, 1300, stream.Length - 2 })
                    {
                        server.Send(stream.Take(cut).ToArray());
                        stream = stream.Skip(cut).ToArray();
                        System.Threading.Thread.Sleep(50);
                    }
                    server.Send(stream);

                    // The big message must be raised first and whole, and the small one after it.
                    Assert.True(received.TryTake(out var first, 5000));
                    Assert.Equal(1500, first.Message.Length);
                    Assert.Equal(255, first.Message[255]);
                    Assert.True(received.TryTake(out var second, 5000));
                    Assert.Equal(new byte[] { 7 }, second.Message);
                }
            }
            listener.Stop();
        }

        [Fact]
        public void ADatagramShorterThanItsHeaderSaysIsDropped()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var received = new BlockingCollection<byte[]>();
            // The UdpClient binds to the same port number as the TCP listener. It receives the
            // client's first packet to learn the client's UDP endpoint, and sends replies there.
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
            using (var client = new ClientSocketInterface(IPAddress.Loopback, port, ClientSocketOptions.None))
            {
                client.MessageReceived += (s, e) => received.Add(e.Message.GetBody());
                Assert.True(client.Connect(2000));
                client.IncomingDataChannelProcessor.Start();
                client.SendPacket(new TestContract { Message = new byte[] { 1 } });
                var from = new IPEndPoint(IPAddress.Any, 0);
                udp.Receive(ref from);

                var message = new TestContract { Message = new byte[] { 1, 2, 3, 4 } }.ToMessage();
                var whole = Bytes(message);
                // The same message is sent first two bytes short and then whole. Only the whole
                // copy may be raised, and the 500 ms wait confirms that nothing else arrives.
                udp.Send(whole, whole.Length - 2, from);
                udp.Send(whole, whole.Length, from);
                Assert.True(received.TryTake(out var first, 5000));
                Assert.False(received.TryTake(out _, 500));
                Assert.Equal(message.GetBody(), first);
            }
            listener.Stop();
        }

        [Fact]
        public void ClosingTheServerSideDisconnectsTheClient()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var disconnected = new BlockingCollection<SocketDisconnectEventArgs>();
            using (var client = new ClientSocketInterface(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port, ClientSocketOptions.HandshakesEnabled))
            {
                client.Disconnected += (s, e) => disconnected.Add(e);
                Assert.True(client.Connect(2000));
                // Accepting and closing at once makes the client read end-of-stream, which it must
                // report as NoData and treat as disconnected.
                listener.AcceptSocket().Close();

                Assert.True(disconnected.TryTake(out var e, 5000));
                Assert.Equal(SocketDisconnectReason.NoData, e.Reason);
                Assert.False(client.IsConnected);
            }
            listener.Stop();
            // After listener.Stop nothing listens on that port, so Connect with a 1000 ms timeout
            // returns false.
            Assert.False(new ClientSocketInterface(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port, ClientSocketOptions.None).Connect(1000));
        }
    }
}
