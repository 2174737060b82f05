using System.Net;
using System.Net.Sockets;
using System.Threading;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Internal;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.Tests
{
    /// <summary>
    /// Frames go over a loopback TCP connection into the service's stream receiver, as
    /// AwnService.StartThreads joins it to the socket; the service hands the parsed send on.
    /// </summary>
    public class AwnTransferTests
    {
        private static AwnSend ReceiveOverTcp(AwnService service, Action<Stream> writeFrames)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using (TcpClient peer = new TcpClient())
                {
                    peer.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                    Socket socket = listener.AcceptSocket();
                    new AwnStreamReceiver(service, new NetworkStream(socket, true), new AwnDebug(false, 1, service));
                    NetworkStream stream = peer.GetStream();
                    writeFrames(stream);
                    stream.Flush();
                    for (int i = 0; i < 100; i++)
                    {
                        AwnSend received = service.Receive(false);
                        if (received != null)
                            return received;
                        Thread.Sleep(50);
                    }
                    return null;
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        private static AwnSend NewSend(AwnReferenceId id, string reference, CyneRa.PelleRio.Interfaces.IAwnData data)
        {
            AwnSend send = new AwnSend { Header = new AwnHeader { DId = "AWNTPTI000", DLoc = "BAY1" } };
            send.Reference.SetIdAndReference(id, reference);
            send.Operation = AwnOperation.Insert;
            send.Pos = 3;
            send.Result = "done";
            send.Data = data;
            return send;
        }

        [Fact]
        public void OrderRecordWrittenBySendIsReadBackByTheReceiver()
        {
            AwnOrder order = new AwnOrder
            {
                OrderDId = "A-4711",
                CustomerLastName = "Müller",
                VehicleLicensePlate = "KA-XY 123",
                OrderComment = "rear axle",
                OrderRealStart = new AwnDateTime(new DateTime(2024, 5, 6, 9, 30, 0)),
            };
            order.OrderState = AwnOrderState.Active;
            AwnSend send = NewSend(AwnReferenceId.Order, "A-4711", order);
            AwnService service = new AwnService();

            AwnSend received = ReceiveOverTcp(service, stream => send.SaveToStream(stream, true));

            Assert.NotNull(received);
            Assert.Equal("AWNTPTI000", received.Header.DId);
            Assert.Equal("BAY1", received.Header.DLoc);
            Assert.Equal(AwnHeaderId.SendId, received.Header.Id);
            Assert.Equal(AwnReferenceId.Order, received.Reference.Id);
            Assert.Equal("A-4711", received.Reference.Order);
            Assert.Equal(AwnOperation.Insert, received.Operation);
            Assert.Equal(3, received.Pos);
            Assert.Equal("done", received.Result);
            AwnOrder back = Assert.IsType<AwnOrder>(received.Data);
            Assert.Equal("A-4711", back.OrderDId);
            Assert.Equal("Müller", back.CustomerLastName);
            Assert.Equal("KA-XY 123", back.VehicleLicensePlate);
            Assert.Equal("rear axle", back.OrderComment);
            Assert.Equal(AwnOrderState.Active, back.OrderState);
            Assert.Equal(new DateTime(2024, 5, 6, 9, 30, 0), back.OrderRealStart.Time);
        }

        [Fact]
        public void SendArrivingInPiecesIsReadBackWhole()
        {
            AwnOrder order = new AwnOrder { OrderDId = "A-4711", OrderRealStart = new AwnDateTime(new DateTime(2024, 5, 6, 15, 30, 0)) };
            AwnSend send = NewSend(AwnReferenceId.Order, "A-4711", order);
            byte[] frame;
            using (MemoryStream buffer = new MemoryStream())
            {
                send.SaveToStream(buffer, true);
                frame = buffer.ToArray();
            }

            // A network stream hands over what has arrived, so one Read can get part of a field.
            AwnSend received = ReceiveOverTcp(new AwnService(), stream =>
            {
                for (int i = 0; i < frame.Length; i += 5)
                {
                    stream.Write(frame, i, Math.Min(5, frame.Length - i));
                    Thread.Sleep(2);
                }
            });

            Assert.NotNull(received);
            AwnOrder back = Assert.IsType<AwnOrder>(received.Data);
            Assert.Equal("A-4711", back.OrderDId);
            Assert.Equal(new DateTime(2024, 5, 6, 15, 30, 0), back.OrderRealStart.Time);
        }

        [Fact]
        public void MessageIsReadBackWithItsWholeText()
        {
            AwnMessage message = new AwnMessage
            {
                Header = new AwnHeader { Id = AwnHeaderId.MessageId, DId = "AWNTPTI000" },
                Number = 7,
                Severity = AwnMessageSeverity.Warning,
                Text = "Order A-4711 is locked by BAY2",
            };
            AwnSend send = NewSend(AwnReferenceId.Order, "A-4711", new AwnOrder { OrderDId = "A-4711" });
            AwnService service = new AwnService();

            // A send after the message is still read from where the message ends.
            AwnSend received = ReceiveOverTcp(service, stream =>
            {
                message.SaveToStream(stream, true);
                send.SaveToStream(stream, true);
            });

            Assert.NotNull(received);
            Assert.Equal("A-4711", received.Reference.Order);
            IAwnMessage back = service.Message;
            Assert.NotNull(back);
            Assert.Equal(7, back.Number);
            Assert.Equal(AwnMessageSeverity.Warning, back.Severity);
            Assert.Equal("Order A-4711 is locked by BAY2", back.Text);
        }

        [Fact]
        public void FileSentInChunksIsReassembled()
        {
            string dir = Path.Combine(Path.GetTempPath(), "CyneRaTests-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            try
            {
                // Two full chunks (4006 bytes) and a shorter last one.
                byte[] content = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
                string source = Path.Combine(dir, "report.pdf");
                File.WriteAllBytes(source, content);
                AwnSend send = NewSend(AwnReferenceId.Order, "A-4711", new AwnFile(source));
                AwnService service = new AwnService { TempDir = dir };

                AwnSend received = ReceiveOverTcp(service, stream =>
                {
                    send.SaveToStream(stream, true);
                    // The chunk loop of AwnService.SendFile.
                    using (FileStream file = File.OpenRead(source))
                    {
                        while (file.Position < file.Length)
                        {
                            DataChunk chunk = new DataChunk();
                            Assert.True(chunk.ReadChunk(file));
                            chunk.SaveToStream(stream, true);
                        }
                    }
                });

                Assert.NotNull(received);
                AwnFile file2 = Assert.IsType<AwnFile>(received.Data);
                Assert.NotEqual(source, file2.FileName);
                Assert.StartsWith(dir, file2.FileName);
                Assert.Equal(content, File.ReadAllBytes(file2.FileName));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LicenceGateRefusesActive()
        {
            AwnService service = new AwnService { DId = "AWNTPTI000", DLoc = "BAY1", Address = "127.0.0.1" };

            // No licence is embedded anywhere: the check throws before the service starts.
            Exception refused = Record.Exception(() => service.Active = true);
            Assert.NotNull(refused);
            Assert.Contains("LicenseValidator.Validate", refused.StackTrace);
            Assert.False(service.Active);
            Assert.ThrowsAny<Exception>(() => service.Announce());
            Assert.False(service.Active);
            // Behind the gate nothing can be sent.
            Assert.Throws<AwnNotActiveException>(() => service.Send(new AwnSend()));
            Assert.Throws<AwnNotActiveException>(() => service.Login());
            Assert.Throws<AwnNotActiveException>(() => service.DoSimpleQuery(AwnReferenceId.Order, "A-4711", new AwnDateTime(), 0));
            Assert.Throws<AwnIllegalQueryException>(() => service.DoSimpleQuery(AwnReferenceId.Echo, "K1", new AwnDateTime(), 0));
        }

        [Fact]
        public void EchoIsAnsweredAsDelete()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                using (TcpClient peer = new TcpClient())
                {
                    peer.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                    AwnService service = new AwnService();
                    new AwnStreamReceiver(service, new NetworkStream(listener.AcceptSocket(), true), new AwnDebug(false, 1, service));
                    AwnSend echo = NewSend(AwnReferenceId.Echo, null, new AwnData("ping"));
                    NetworkStream stream = peer.GetStream();
                    stream.ReadTimeout = 5000;
                    echo.SaveToStream(stream, true);

                    AwnSend answer = new AwnSend();
                    Assert.True(answer.LoadFromStream(stream, true));
                    Assert.Equal(AwnReferenceId.Echo, answer.Reference.Id);
                    Assert.Equal(AwnOperation.Delete, answer.Operation);
                    Assert.Equal("ping", answer.Data.Data);
                    // The echo itself is not handed to the application.
                    Assert.Null(service.Receive(false));
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
