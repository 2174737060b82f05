using System.IO.Compression;
using BsmDeviceStandIn;
using LANNELIO;
using LANNELIO.Devices;
using LANNELIO.Devices.FwUpdate;
using Program = LANNELIO.Devices.FwUpdate.Program;

// Controller is one instance for the whole program.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNELIODevicesFwUpdate.Tests
{
    /// <summary>
    /// Each test updates its own BSM device stand-in on 127.0.0.1 (free ports) through the tool's
    /// Controller, as its forms do.
    /// </summary>
    public class FwUpdateTests : IDisposable
    {
        private const string PASSWORD = "secret";
        private readonly BsmDeviceServer server = new BsmDeviceServer("STP1", "SIM0001") { Password = PASSWORD };
        private readonly string folder = Path.Combine(Path.GetTempPath(), "FwUpdateTests_" + Guid.NewGuid().ToString("N"));
        private readonly Controller controller = Controller.Instance;

        public FwUpdateTests()
        {
            server.Start();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(folder, true);
        }

        private string Address => "127.0.0.1:" + server.TcpPort;

        private void Login(string address, string password)
        {
            controller.SetConnectionDetails(address, BsmFwController.GetSecureStringFromString(BsmDeviceServer.IMAGE_USER), BsmFwController.GetSecureStringFromString(password));
            controller.Connect();
        }

        /// <summary>
        /// An update file: zip with the entry VERSION and one application file.
        /// </summary>
        private string CreateUpdateFile(string name, string version)
        {
            var path = Path.Combine(folder, name);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(zip.CreateEntry(BsmFwController.VERSION_ENTRY).Open()))
                    writer.Write(version);
                using (var writer = new StreamWriter(zip.CreateEntry("bin/bsm_app").Open()))
                    writer.Write("application " + version);
            }
            return path;
        }

        [Fact]
        public void LoginNeedsTheRightPassword()
        {
            var refused = Assert.ThrowsAny<Exception>(() => Login(Address, "wrong"));
            Assert.Contains("Login failed", refused.Message);
            Assert.False(controller.IsConnected);

            Login(Address, PASSWORD);
            Assert.True(controller.IsConnected);
            Assert.Equal(".bsm", controller.GetUpdateFileExtension());
        }

        [Fact]
        public void LoginWindowShowsEachLabelBesideItsFieldAndConnects()
        {
            var problems = new List<string> { "no login window" };
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<LoginForm>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                problems.Clear();
                Control Find(string name) => form.Controls.Find(name, true).Single();
                System.Drawing.Rectangle InForm(string name) { var c = Find(name); return form.RectangleToClient(c.Parent.RectangleToScreen(c.Bounds)); }
                foreach (var (label, field) in new[] { ("label1", "txtDeviceAddress"), ("label2", "txtUsername"), ("label3", "txtPassword") })
                {
                    System.Drawing.Rectangle l = InForm(label), f = InForm(field);
                    int middle = l.Top + l.Height / 2;
                    if (!form.ClientRectangle.Contains(l) || !form.ClientRectangle.Contains(f) || l.Right > f.Left || middle < f.Top || middle > f.Bottom)
                        problems.Add($"{label} {l} not beside {field} {f}");
                }
                var connect = InForm("btnConnect");
                if (!form.ClientRectangle.Contains(connect) || connect.Top < InForm("txtPassword").Bottom || form.ClientSize.Width - connect.Right > 20 || form.ClientSize.Height - connect.Bottom > 20)
                    problems.Add($"Connect {connect} not at the bottom right of {form.ClientSize}");
                form.Address = Address;
                Find("txtUsername").Text = BsmDeviceServer.IMAGE_USER;
                Find("txtPassword").Text = PASSWORD;
                ((Button)Find("btnConnect")).PerformClick();
            };
            timer.Start();

            Assert.True(controller.LoginDeviceAsync());
            Assert.Empty(problems);
        }

        [Fact]
        public void AddressWithoutPortFindsTheDeviceOnTheNetwork()
        {
            LANNELIO.Devices.Bsm.Properties.Settings.Default.BsmDiscoveryPort = server.DiscoveryPort;
            var searching = new List<bool>();
            NetworkDeviceSearchChangeEventHandler handler = (o, e) => searching.Add(e.IsSearching);
            BsmFwController.DeviceSearchChange += handler;
            try
            {
                Login("127.0.0.1", PASSWORD);
            }
            finally
            {
                BsmFwController.DeviceSearchChange -= handler;
            }

            Assert.True(controller.IsConnected);
            Assert.Equal(new[] { true, false }, searching);
            Assert.False(BsmFwController.Running);
        }

        [Fact]
        public void UpdateBacksUpThenInstallsTheNewFirmware()
        {
            Login(Address, PASSWORD);
            var progress = new ProgressInfo();

            controller.UpdateFirmware(CreateUpdateFile("stp1.bsm", "1.19.0.0"), progress);

            Assert.Equal(new Version(1, 19, 0, 0), controller.CurrentFwVersion);
            Assert.Equal("1.19.0.0", server.Firmware);
            Assert.True(server.AppRunning);
            Assert.Equal("1.18.0.1", Assert.Single(server.Backups).Value.Key);
            Assert.Equal("application 1.19.0.0", controller.ReadFile("app/bin/bsm_app"));
            Assert.True(progress.Finished);
        }

        [Fact]
        public void BadUpdateFilesAreRefused()
        {
            Login(Address, PASSWORD);
            var notAnUpdate = Path.Combine(folder, "broken.bsm");
            File.WriteAllText(notAnUpdate, "no zip");

            Assert.Null(Controller.GetUpdateFwVersion(notAnUpdate));
            Assert.Throws<InvalidDataException>(() => controller.UpdateFirmware(notAnUpdate));
            // The device refuses an update for another image.
            var otherImage = Assert.ThrowsAny<Exception>(() => controller.UpdateFirmware(CreateUpdateFile("stp1.bsm2", "2.0.0.0")));
            Assert.Contains("does not fit", otherImage.Message);
            Assert.Equal("1.18.0.1", server.Firmware);
        }

        [Fact]
        public void UnreachableDeviceDoesNotConnect()
        {
            var port = server.TcpPort;
            LANNELIO.Devices.Bsm.Properties.Settings.Default.BsmDiscoveryPort = server.DiscoveryPort;
            server.Stop();

            Assert.ThrowsAny<Exception>(() => Login("127.0.0.1:" + port, PASSWORD));
            Assert.False(controller.IsConnected);
            var notFound = Assert.ThrowsAny<Exception>(() => Login("127.0.0.1", PASSWORD));
            Assert.Contains("No BSM device", notFound.Message);
        }

        [Fact]
        public void BackupRestoresTheFirmwareItHolds()
        {
            Login(Address, PASSWORD);
            var backup = controller.CreateBackup(null);
            controller.UpdateFirmware(CreateUpdateFile("stp1.bsm", "1.19.0.0"));
            Assert.Contains(backup, controller.ListBackups());

            controller.RestoreBackup(backup);
            Assert.Equal(new Version(1, 18, 0, 1), controller.CurrentFwVersion);
            Assert.True(server.AppRunning);

            controller.DeleteBackup(backup);
            Assert.DoesNotContain(backup, controller.ListBackups());
        }

        [Fact]
        public void RecoveryPageOnlyInServiceModeListsTheBackups()
        {
            Login(Address, PASSWORD);
            var backup = controller.CreateBackup(null);
            foreach (var serviceMode in new[] { false, true })
            {
                Program.ServiceMode = serviceMode;
                using var form = Program.CreateUpdateForm(Address, BsmDeviceServer.IMAGE_USER, PASSWORD);
                form.Show();
                Application.DoEvents();
                var recovery = form.Controls.Find("toolStrip", true).OfType<ToolStrip>().Single().Items["tbtnRecovery"];
                Assert.Equal(serviceMode, recovery.Visible);
                if (serviceMode)
                {
                    recovery.PerformClick();
                    Application.DoEvents();
                    var page = form.Controls.OfType<RecoveryPage>().Single();
                    Assert.Equal(new object[] { backup }, page.Controls.Find("listBackups", true).OfType<ListBox>().Single().Items.Cast<object>());
                }
                form.Hide();
            }
            Program.ServiceMode = false;
        }

        [Fact]
        public void FirmwareFolderOffersTheNewestFirmwareOfTheDevice()
        {
            LANNELIO.Devices.FwUpdate.Properties.Settings.Default.FirmwareDirectory = folder;
            foreach (var version in new[] { "1.18.0.0", "1.19.2.0" })
            {
                var signed = Path.Combine(folder, $"STP1_HW1_{version}.zip");
                using var zip = ZipFile.Open(signed, ZipArchiveMode.Create);
                zip.CreateEntryFromFile(CreateUpdateFile($"stp1_{version}.bsm", version), "stp1.bsm");
            }
            File.WriteAllText(Path.Combine(folder, "STP2_HW1_9.0.0.0.zip"), "");
            var device = new Stp1Device(new EthernetDeviceDescriptor("STP1", "SIM0001", null) { HwVersion = new Version(1, 0) });

            var newest = BsmFwController.GetFirmwareByDevice(device);
            Assert.Equal(new[] { "1.19.2.0", "1.18.0.0" }, BsmFwController.GetAvailableFirmwareByDevice(device).Select(f => f.Version.ToString()));
            Assert.Null(BsmFwController.GetFirmwareByDevice(null));

            var binary = new SignedBinary(device.ProductType, device.HwVersion.Major, newest.Version.Major, newest.SignedProductFile, null, newest.Channel);
            binary.ExtractFiles();
            BSMUpdateFW update = binary;
            update.ExtractFiles();
            Assert.Equal(new Version(1, 19, 2, 0), update.Version);
            Assert.True(File.Exists(Path.Combine(update.SoftwareFileDir, update.File.ToString())));
            var extracted = update.SoftwareFileDir;
            update.RemoveFiles();
            Assert.False(Directory.Exists(extracted));
        }
    }
}
