using System.Reflection;
using System.Threading;
using System.Xml;
using CyneRa.AwnClient;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Exceptions;

namespace CyneRaAwnClient.Tests
{
    public class AwnClientTests
    {
        private static AwnSend Order(string order, int pos)
        {
            AwnSend send = new AwnSend { Header = new AwnHeader { DId = "AWNTPTI000", Time = new AwnDateTime(new DateTime(2024, 5, 6, 9, pos, 0)) } };
            send.Reference.Id = AwnReferenceId.Order;
            send.Reference.Order = order;
            send.Pos = pos;
            send.Data = new AwnOrder { OrderText = order };
            return send;
        }

        [Fact]
        public void LicenceGateRefusesActive()
        {
            // No licence is embedded: the licence check refuses the activation, which stays off.
            using (AwnOrderClient client = new AwnOrderClient())
            {
                Exception refused = Record.Exception(() => client.Active = true);
                Assert.Contains("LicenseValidator.Validate", refused.StackTrace);
                Assert.False(client.Active);
            }

            using (AwnHistoryClient history = new AwnHistoryClient())
            {
                Exception refused = Record.Exception(() => history.Active = true);
                Assert.Contains("LicenseValidator.Validate", refused.StackTrace);
                Assert.False(history.Active);
            }
        }

        [Fact]
        public void OrderOperationsNeedAnActiveClient()
        {
            using (AwnOrderClient client = new AwnOrderClient())
            {
                client.OrderList.Add(Order("A100", 1));
                Assert.Throws<AwnNotActiveException>(() => client.StartOrder());
                Assert.Throws<AwnNotActiveException>(() => client.UpdateOrder());
                Assert.Throws<AwnNotActiveException>(() => client.QueryOrder("*", -5));
                Assert.Throws<AwnInvalidIndexException>(() => client.HasVehicle(3));
            }
        }

        [Fact]
        public void SelectedOrderFollowsTheOrderList()
        {
            using (AwnOrderClient client = new AwnOrderClient())
            {
                int changes = 0;
                client.DataChangedEvent += (sender, e) => changes++;
                client.OrderList.Add(Order("B200", 2));
                client.OrderList.Add(Order("A100", 1));

                client.SelectedOrderIndex = 1;
                Assert.Equal(1, client.SelectedOrderIndex);
                Assert.Equal("B200", client.OrderList[client.SelectedOrderIndex].Reference.Order);
                Assert.Equal(1, changes);

                // An index outside the list clears the selection.
                client.SelectedOrderIndex = 7;
                Assert.Equal(-1, client.SelectedOrderIndex);
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void SavedOrderListReplacesTheOrdersUnderTheirLock()
        {
            using (AwnOrderClient client = new AwnOrderClient())
            {
                client.OrderList.Add(Order("A100", 1));
                MemoryStream saved = new MemoryStream();
                AwnSend order = Order("B200", 2);
                order.SaveToStream(saved, true);
                saved.Position = 0;
                MethodInfo load = typeof(AwnOrderClient).GetMethod("LoadOrderSendCollectionFromMemory", BindingFlags.NonPublic | BindingFlags.Instance);

                Thread loader = new Thread(() => load.Invoke(client, new object[] { saved }));
                lock (client.OrderList.SyncRoot)
                {
                    loader.Start();
                    // The loader waits for the lock that a reader of the order list holds.
                    for (int i = 0; i < 100 && (loader.ThreadState & ThreadState.WaitSleepJoin) == 0; i++)
                        Thread.Sleep(50);
                    Assert.Single(client.OrderList);
                    Assert.Equal("A100", client.OrderList[0].Reference.Order);
                }
                Assert.True(loader.Join(5000));

                Assert.Single(client.OrderList);
                Assert.Equal("B200", client.OrderList[0].Reference.Order);
            }
        }

        [Fact]
        public void ServiceConfigurationIsRead()
        {
            string file = Path.GetTempFileName();
            try
            {
                CyneRa.JlMan.JlMan config = new CyneRa.JlMan.JlMan { SettingsFile = file };

                // Its element names are hidden strings, so no configuration is recognised.
                File.WriteAllText(file, "<AwnClientConfig><DLoc>STATION1</DLoc></AwnClientConfig>");
                XmlException refused = Assert.Throws<XmlException>(() => config.Initialize(false, null));
                Assert.Contains(file, refused.Message);

                File.WriteAllText(file, "<AwnClientConfig><DLoc>");
                Assert.Throws<XmlException>(() => config.Initialize(false, null));

                File.Delete(file);
                Assert.Throws<FileNotFoundException>(() => config.Initialize(false, null));

                // Service ids are ten characters long.
                Assert.Throws<ArgumentOutOfRangeException>(() => config.GetDownloadByDId("AWNTP"));
                Assert.Null(config.GetDownloadByDId("AWNTPTI000"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
