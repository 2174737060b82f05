using CyneRa.AwnCollection;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace AwnCollection.Tests
{
    public class AwnCollectionTests
    {
        private static AwnSend Send(AwnReferenceId id, string order, int pos, int minute, IAwnData data = null, AwnOperation operation = AwnOperation.Insert)
        {
            AwnSend send = new AwnSend { Header = new AwnHeader { DId = "AWNTPTI000", Time = new AwnDateTime(new DateTime(2024, 5, 6, 9, minute, 0)) } };
            send.Reference.Id = id;
            send.Reference.Order = order;
            send.Reference.LicensePlate = "KA-XY " + pos;
            send.Pos = pos;
            send.Operation = operation;
            send.Data = data ?? new AwnOrder { OrderText = order + "/" + pos };
            return send;
        }

        [Fact]
        public void OrderListAppliesInsertUpdateAndDelete()
        {
            AwnSameRefCollection list = new AwnSameRefCollection();
            list.Process(Send(AwnReferenceId.Order, "A200", 1, 1));
            list.Process(Send(AwnReferenceId.Order, "A100", 1, 2));
            Assert.Equal(new[] { "A100", "A200" }, list.Select(s => s.Reference.Order));
            Assert.Equal("A100", list.MostCurrentSend.Reference.Order);

            AwnSend update = Send(AwnReferenceId.Order, "A200", 1, 3, operation: AwnOperation.Update);
            update.Result = "changed";
            list.Process(update);
            Assert.Equal(2, list.Count);
            Assert.Equal("changed", list[1].Result);

            list.Process(Send(AwnReferenceId.Order, "A100", 1, 4, operation: AwnOperation.Delete));
            Assert.Equal(new[] { "A200" }, list.Select(s => s.Reference.Order));
            Assert.True(list.IsChanged);
        }

        [Fact]
        public void OrderListIsSavedAndLoadedBack()
        {
            AwnSameRefCollection list = new AwnSameRefCollection();
            list.Add(Send(AwnReferenceId.Order, "A100", 1, 1));
            list.Add(Send(AwnReferenceId.Order, "A100", 2, 2));
            MemoryStream stream = new MemoryStream();
            list.SaveToStream(stream);
            Assert.False(list.IsChanged);

            stream.Position = 0;
            AwnSameRefCollection loaded = new AwnSameRefCollection();
            loaded.LoadFromStream(stream);
            Assert.Equal(new[] { 1, 2 }, loaded.Select(s => s.Pos));
            Assert.Equal(new[] { "A100/1", "A100/2" }, loaded.Select(s => ((AwnOrder)s.Data).OrderText));
        }

        [Fact]
        public void ListSortsByNewestDateAndReversesOnTheSameKey()
        {
            AwnSameRefCollection list = new AwnSameRefCollection { UseDateAsKey = true };
            list.Add(Send(AwnReferenceId.LicensePlate, "A100", 1, 5));
            list.Add(Send(AwnReferenceId.LicensePlate, "A100", 2, 9));
            list.Add(Send(AwnReferenceId.LicensePlate, "A100", 3, 7));

            list.SortKey = AwnCollectionSortKey.DateDescending;
            Assert.Equal(new[] { 2, 3, 1 }, list.Select(s => s.Pos));
            list.SortKey = AwnCollectionSortKey.DateDescending;
            Assert.Equal(new[] { 1, 3, 2 }, list.Select(s => s.Pos));
        }

        [Fact]
        public void OrdersCollectionGroupsSendsByOrderAndSavesThem()
        {
            AwnOrdersCollection orders = new AwnOrdersCollection();
            orders.AddSend(Send(AwnReferenceId.Awn3Vehicle, "B200", 1, 1));
            orders.AddSend(Send(AwnReferenceId.Awn3Vehicle, "A100", 2, 2));
            orders.AddSend(Send(AwnReferenceId.Awn3Vehicle, "A100", 1, 3));
            orders.AddSend(Send(AwnReferenceId.Awn2Vehicle, "A100", 0, 4, new AwnVehicle()));
            Assert.Equal(new[] { "A100", "B200" }, orders.Select(o => o.Order));
            Assert.Equal(new[] { 1, 2 }, orders[0].Select(s => s.Pos));
            Assert.True(orders[0].HasVehicle);

            string file = Path.GetTempFileName();
            try
            {
                orders.SaveToFile(file);
                AwnOrdersCollection loaded = new AwnOrdersCollection();
                loaded.LoadFromFile(file);
                Assert.Equal(new[] { "A100", "B200" }, loaded.Select(o => o.Order));
                Assert.Equal(new[] { 1, 2 }, loaded[0].Select(s => s.Pos));
                Assert.True(loaded[0].HasVehicle);
            }
            finally
            {
                File.Delete(file);
            }

            // Removing the last send of an order drops the order.
            orders.RemoveSend(Send(AwnReferenceId.Awn3Vehicle, "B200", 1, 1));
            Assert.Equal(new[] { "A100" }, orders.Select(o => o.Order));
        }

        [Fact]
        public void CollectionsRefuseSendsThatDoNotBelong()
        {
            AwnSameRefCollection list = new AwnSameRefCollection();
            list.Add(Send(AwnReferenceId.Order, "A100", 1, 1));
            Assert.Throws<ArgumentException>(() => list.Add(Send(AwnReferenceId.LicensePlate, "A100", 2, 2)));
            Assert.Throws<ArgumentNullException>(() => list.Add(null));

            AwnOrdersCollection orders = new AwnOrdersCollection();
            Assert.Throws<ArgumentException>(() => orders.AddSend(Send(AwnReferenceId.Awn3Vehicle, "A100", 1, 1, new AwnData("0123"))));
            Assert.Throws<ArgumentException>(() => orders.AddSend(Send(AwnReferenceId.Customer, "A100", 1, 1)));
            Assert.Throws<ArgumentNullException>(() => orders.AddSend(null));

            AwnOrderItemsCollection items = new AwnOrderItemsCollection();
            items.Add(Send(AwnReferenceId.Order, "A100", 1, 1));
            Assert.Throws<ArgumentException>(() => items.Add(Send(AwnReferenceId.Order, "B200", 1, 1)));
            Assert.Single(items);
        }
    }
}
