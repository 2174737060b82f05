using System.ComponentModel;
using CyneRa.AwnClient;
using CyneRa.PelleRio;

namespace CyneRa007.Tests
{
    public class GridAdapterTests
    {
        private static AwnSend Send(AwnReferenceId id, string order, int pos, string plate)
        {
            AwnSend send = new AwnSend { Header = new AwnHeader { DId = "AWNTPTI000", Time = new AwnDateTime(new DateTime(2024, 5, 6, 9, pos, 0)) } };
            send.Reference.Id = id;
            send.Reference.Order = order;
            send.Reference.LicensePlate = plate;
            send.Pos = pos;
            send.Result = "result " + pos;
            send.Data = new AwnOrder { OrderText = "text " + order, VehicleLicensePlate = plate };
            return send;
        }

        /// <summary>The grid on a shown form, as the order and history dialogs hold it.</summary>
        private static DataGridView ShownGrid(Form form)
        {
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill };
            form.Controls.Add(grid);
            form.Show();
            return grid;
        }

        [Fact]
        public void OrderAdapterFillsTheGridFromTheClientsOrderList()
        {
            using (Form form = new Form())
            using (AwnOrderClient client = new AwnOrderClient())
            {
                DataGridView grid = ShownGrid(form);
                AwnOrderDisplayAdapter2 adapter = new AwnOrderDisplayAdapter2();
                ((ISupportInitialize)adapter).BeginInit();
                adapter.Display = grid;
                ((ISupportInitialize)adapter).EndInit();
                client.DisplayAdapter = adapter;
                client.OrderList.Add(Send(AwnReferenceId.Order, "B200", 2, "KA-B 2"));
                client.OrderList.Add(Send(AwnReferenceId.Order, "A100", 1, "KA-A 1"));

                // Without the own location (read from the service configuration) nothing is shown.
                adapter.Refresh();
                Assert.Equal(0, grid.Rows.Count);

                adapter.OwnDLoc = "STATION1";
                adapter.Refresh();
                Assert.Equal(new[] { "Order", "Pos", "State", "LicensePlate", "OrderTxt" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Assert.Equal(new[] { "A100", "B200" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Order"].Value));
                Assert.Equal(new[] { "KA-A 1", "KA-B 2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["LicensePlate"].Value));
                Assert.Equal("text B200", grid.Rows[1].Cells["OrderTxt"].Value);
            }
        }

        [Fact]
        public void HistoryAdapterFillsTheGridFromTheClientsResultList()
        {
            using (Form form = new Form())
            using (AwnHistoryClient client = new AwnHistoryClient())
            {
                DataGridView grid = ShownGrid(form);
                AwnHistoryDisplayAdapter2 adapter = new AwnHistoryDisplayAdapter2 { Display = grid };
                client.DisplayAdapter = adapter;
                client.ResultList.Add(Send(AwnReferenceId.SELF_TIMESPAN, "A100", 1, "KA-A 1"));
                client.ResultList.Add(Send(AwnReferenceId.SELF_TIMESPAN, "A100", 2, "KA-A 2"));

                adapter.OwnDLoc = "STATION1";
                adapter.Refresh();
                Assert.Equal(new[] { "LicensePlate", "Service", "DateTime", "Result", "ResultIcon" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal(new[] { "result 1", "result 2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Result"].Value));
                Assert.Equal("AWNTPTI000", grid.Rows[0].Cells["Service"].Value);
            }
        }
    }
}
