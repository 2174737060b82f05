using CyneRa.PelleRio;
using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Internal;

namespace CyneRa.Tests
{
    public class AwnRecordRulesTests
    {
        private static byte[] Frame(AwnSend send)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                send.SaveToStream(stream, true);
                return stream.ToArray();
            }
        }

        [Fact]
        public void BrokenFramesAreRejected()
        {
            AwnSend send = new AwnSend { Header = new AwnHeader { DId = "AWNTPTI000" }, Data = new AwnData("0123456789") };
            send.Reference.SetIdAndReference(AwnReferenceId.LicensePlate, "KA-XY 123");
            send.Operation = AwnOperation.Update;
            byte[] frame = Frame(send);

            // Cut inside the fixed fields, and inside the payload whose length the frame states.
            Assert.False(new AwnSend().LoadFromStream(new MemoryStream(frame, 0, 60), true));
            Assert.False(new AwnSend().LoadFromStream(new MemoryStream(frame, 0, frame.Length - 2), true));
            Assert.True(new AwnSend().LoadFromStream(new MemoryStream(frame), true));

            // Field values outside the protocol are refused before they are stored.
            Assert.Throws<AwnIllegalHeaderException>(() => send.Header.Id = (AwnHeaderId)'Z');
            Assert.Throws<AwnIllegalOperationException>(() => send.Operation = (AwnOperation)'Z');
            Assert.Throws<AwnIllegalRefException>(() => send.Reference.Id = AwnReferenceId.Undefined);
            Assert.Throws<AwnIllegalNumberException>(() => send.Pos = AwnLen.MaxNumber + 1);
            Assert.Equal(AwnOperation.Update, send.Operation);

            // A chunk whose size field exceeds the largest chunk is not read.
            DataChunk chunk = new DataChunk();
            chunk.ReadChunk(new MemoryStream(new byte[100]));
            MemoryStream chunkStream = new MemoryStream();
            chunk.SaveToStream(chunkStream, false);
            byte[] bytes = chunkStream.ToArray();
            System.Text.Encoding.Unicode.GetBytes("9999").CopyTo(bytes, 2);
            Assert.False(new DataChunk().LoadFromStream(new MemoryStream(bytes), false));
        }

        [Fact]
        public void OrderStateFollowsTheRealTimes()
        {
            AwnOrder order = new AwnOrder();
            Assert.Equal(AwnOrderState.New, order.OrderState);
            Assert.Throws<AwnIllegalOrderStateException>(() => order.OrderState = AwnOrderState.Active);

            order.OrderRealStart = new AwnDateTime(new DateTime(2024, 5, 6, 9, 0, 0));
            order.OrderState = AwnOrderState.Started;
            Assert.Equal(AwnOrderState.Active, order.OrderState);
            Assert.Throws<AwnIllegalOrderStateException>(() => order.OrderState = AwnOrderState.Finished);
            Assert.Throws<AwnIllegalOrderStateException>(() => order.OrderState = AwnOrderState.New);

            order.OrderRealEnd = new AwnDateTime(new DateTime(2024, 5, 6, 10, 0, 0));
            // Stored Active with an end time no longer reads as Active.
            Assert.Equal(AwnOrderState.Undefined, order.OrderState);
            order.OrderState = AwnOrderState.Success;
            Assert.Equal(AwnOrderState.Finished, order.OrderState);
        }
    }
}
