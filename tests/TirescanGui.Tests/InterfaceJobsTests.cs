using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using LANNELIO.Connection;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui;
using Tirescan.Gui.Properties;

namespace TirescanGui.Tests;

/// <summary>
/// The main program's interfaces to other programs, each started as GuiController starts it, behind the
/// licence gate (TestApp.Start). Module gates stay: the mobile server is started where the TS_Mobile check would.
/// </summary>
public class InterfaceJobsTests
{
    private static TireMapProject Project => (TireMapProject)Controller.Instance.Project;

    internal static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "i16-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void WebApiFunctionsRunTheirCommands() => TestApp.RunMainWindow(async form =>
    {
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<VehiclePage>().Any()); // the main window is up
        Tirescan.Core.Properties.Settings.Default.WebApiPort = FreePort();
        var exportSettings = (Settings.Default.AutoExport, Settings.Default.DefaultExportPath);
        TestApp.Gui.StartWebApi();
        try
        {
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
            string url = "http://127.0.0.1:" + Tirescan.Core.Properties.Settings.Default.WebApiPort + "/";
            Task<string> Get(string call) => http.GetStringAsync(url + call);
            string dir = NewDir();

            Assert.Equal("<status>OK</status>", await Get("ExecuteCommand?cmd=" + Uri.EscapeDataString("{\"change_vehicle\":\"car\"}")));
            Assert.IsType<PkwProject4W>(Controller.Instance.Project);
            await Get("SetId?id=W-1");
            await Get("SetVin?vin=WVW0001");
            await Get("SetLicensePlate?licensePlate=AB-12");
            await Get("SetMileage?mileage=1234");
            await Get("SetComment?comment=front%20left%20worn");
            Assert.Equal("<status>OK</status>", await Get("AddCustomInfo?name=color&value=red"));
            Assert.Equal(("W-1", "WVW0001", "AB-12", 1234, "front left worn"), (Project.Id, Project.VIN, Project.LicensePlate, Project.Mileage, Project.Comment));
            // A vehicle photo sent without a timestamp is added to the vehicle.
            using (var photo = new MemoryStream())
            {
                new Bitmap(8, 8).Save(photo, System.Drawing.Imaging.ImageFormat.Png);
                int pictures = Project.Pictures.Count;
                await TestApp.Gui.ExecuteApiCmdAsync("{\"vehiclepictures\":[{\"type\":\"base64\",\"data\":\"" + Convert.ToBase64String(photo.ToArray()) + "\"}]}");
                Assert.Equal(pictures + 1, Project.Pictures.Count);
            }

            await Get("SaveXmlFileTo?path=" + Uri.EscapeDataString(Path.Combine(dir, "v.xml")));
            Assert.Contains("id=\"W-1\"", File.ReadAllText(Path.Combine(dir, "v.xml")));
            await Get("SaveProtocol?path=" + Uri.EscapeDataString(Path.Combine(dir, "v.pdf")));
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(dir, "v.pdf")));
            await Get("SaveProjectFileTo?path=" + Uri.EscapeDataString(Path.Combine(dir, "v.tisc")));
            await Get("SetId?id=W-2");
            Assert.Equal("<status>OK</status>", await Get("OpenProject?path=" + Uri.EscapeDataString(Path.Combine(dir, "v.tisc"))));
            Assert.Equal("W-1", Project.Id);
            Assert.Equal("<status>OK</status>", await Get("LoadParameterSet?name=" + Controller.Instance.GetAllParametersets().First().Name));

            // Save: the auto-export to its folder. NewVehicle first finishes the unmeasured vehicle (confirmed by the user)
            Settings.Default.AutoExport = true;
            Settings.Default.DefaultExportPath = Path.Combine(dir, "auto");
            Assert.Equal("<status>OK</status>", await Get("Save"));
            Assert.True(File.Exists(Path.Combine(dir, "auto", "W-1", "W-1.xml")));
            await Get("SetComment?comment=changed%20after%20saving"); // a saved vehicle is finished until it changes again
            string previous = Project.Uid;
            var box = Answer(DialogResult.OK);
            var newVehicle = Get("NewVehicle");
            Assert.Equal(Strings.MeasurementNotFinished, await box);
            // The axle plausibility (computed in the background) may warn as well, depending on its timing: ignored.
            while (!newVehicle.IsCompleted)
            {
                var axleWarning = Application.OpenForms.OfType<Tirescan.Forms.BigMessageBox>().FirstOrDefault(b => b.Visible && b.Message == Strings.TireInputsDiffersOnSameAxleWarning);
                if (axleWarning != null)
                    axleWarning.DialogResult = DialogResult.No;
                await Task.Delay(50);
            }
            Assert.Equal("<status>OK</status>", await newVehicle);
            Assert.NotEqual(previous, Project.Uid);
            await Get("SetId?id=W-3");
            Assert.Equal("<status>OK</status>", await Get("SaveTo?directory=" + Uri.EscapeDataString(Path.Combine(dir, "to"))));
            Assert.True(File.Exists(Path.Combine(dir, "to", "W-3.xml")));
            // StartMeasurement without a device: the program offers the device page; declined, the call is aborted
            box = Answer(DialogResult.Cancel);
            Assert.Equal("<status>Aborted</status>", await Get("StartMeasurement"));
            Assert.Equal(ErrorStrings.NO_DEVICE_CONNECTED_OPEN_PAGE, await box);
            // CloseApp (close_app -> GuiController.CloseApplication) would close the shared main window: not called here.

            Assert.Contains("SetLicensePlate", await Get("Help"));
            Assert.Equal("<error>Invalid function call for /NoSuchFunction: Function not found</error>", await Get("NoSuchFunction"));
            int mileage = Project.Mileage;
            Assert.StartsWith("<error>Invalid function call for /SetMileage?mileage=many", await Get("SetMileage?mileage=many"));
            Assert.Equal(mileage, Project.Mileage);
        }
        finally
        {
            TestApp.Gui.StopWebApi();
            (Settings.Default.AutoExport, Settings.Default.DefaultExportPath) = exportSettings;
        }
    });

    [Fact]
    public void MobileInterfaceAnswersEachPacketType() => TestApp.RunMainWindow(async form =>
    {
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<VehiclePage>().Any()); // the main window is up
        var gui = TestApp.Gui;
        await gui.ExecuteApiCmdAsync("{\"change_vehicle\":\"car\"}");
        var mobile = (VALMETIX.TireScanMobileInterface)typeof(GuiController).GetField("tireScanMobileInterface", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(gui);
        mobile.TcpPort = FreePort();
        mobile.start(); // where UpdateValmetixServerAsync starts it once the TS_Mobile module is licensed
        bool showOrderList = Settings.Default.AutoShowUpOrderList;
        Settings.Default.AutoShowUpOrderList = true; // a received order opens the order list
        try
        {
            using var client = new TcpClient("127.0.0.1", mobile.TcpPort);
            var stream = client.GetStream();
            async Task<StreamPacket> Ask(uint type, string data) // read off the UI thread: the server hands work to it
            {
                var bytes = new StreamPacket(type, EPacketStatus.REQUEST, Encoding.UTF8.GetBytes(data)).ToBytes();
                stream.Write(bytes, 0, bytes.Length);
                var answer = await Task.Run(() => StreamPacket.Read(stream));
                Assert.Equal(type, answer.Type);
                return answer;
            }

            string orderId = "M-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(new byte[] { 0 }, (await Ask(300, orderId)).Data);
            Assert.Equal(EPacketStatus.REQUEST_ANSWER_OK, (await Ask(100, "{\"id\":\"" + orderId + "\",\"license_plate\":\"MOB-1\"}")).Status);
            OrderlistForm list = null;
            await TestApp.WaitUntil(() => (list = Application.OpenForms.OfType<OrderlistForm>().FirstOrDefault(f => f.Visible)) != null && list.SelectedOrderId == orderId);
            Assert.Equal("MOB-1", gui.GetOrderInfoList().Single(o => o.ID == orderId).Licenseplate);
            Assert.Equal(new byte[] { 1 }, (await Ask(300, orderId)).Data);
            var order = gui.GetOrderInfoList().Single(o => o.ID == orderId);

            // the user deletes the received order in the dialog
            var box = Answer(DialogResult.OK);
            ((ToolStripButton)typeof(OrderlistForm).GetField("btnDeleteSelectedOrder", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(list)).PerformClick();
            Assert.Equal(string.Format(Tirescan.Gui.Properties.Strings.DeleteOrderX, orderId), await box);
            Assert.DoesNotContain(gui.GetOrderInfoList(), o => o.ID == orderId);
            Assert.False(Directory.Exists(order.OrderDirectroy));
            Assert.Equal(new byte[] { 0 }, (await Ask(300, orderId)).Data);
            list.DialogResult = DialogResult.Cancel;
            await TestApp.WaitUntil(() => !list.Visible);

            Assert.Contains("<root", Encoding.UTF8.GetString((await Ask(200, "")).Data));
            // The article list's time, asked on a machine east of UTC (Berlin) where no list is: the earliest time, 8 bytes.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            TimeZoneInfo.ClearCachedData();
            try
            {
                Assert.True(TimeZoneInfo.Local.BaseUtcOffset > TimeSpan.Zero);
                Assert.Equal(8, (await Ask(400, "")).Data.Length);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
            Assert.Equal(EPacketStatus.REQUEST_ANSWER_OK, (await Ask(401, "")).Status);
            Assert.StartsWith("<", Encoding.UTF8.GetString((await Ask(500, "")).Data).TrimStart('\uFEFF')); // the car's custom fields (XML)
            Assert.StartsWith("<", Encoding.UTF8.GetString((await Ask(501, "")).Data).TrimStart('\uFEFF'));

            await Ask(101, "{\"id\":\"QR-MOBILE\"}");
            await TestApp.WaitUntil(() => Project.Id == "QR-MOBILE");
        }
        finally
        {
            Settings.Default.AutoShowUpOrderList = showOrderList;
            mobile.stop();
        }
    });

    [Fact]
    public void MobileOrderErrorShowsTheTitleAsCaption() => TestApp.RunMainWindow(async form =>
    {
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<VehiclePage>().Any()); // the main window is up
        var mobile = (VALMETIX.TireScanMobileInterface)typeof(GuiController).GetField("tireScanMobileInterface", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(TestApp.Gui);
        mobile.TcpPort = FreePort();
        mobile.start();
        try
        {
            // An order without ID is refused with a message box titled as a mobile command error.
            using var client = new TcpClient("127.0.0.1", mobile.TcpPort);
            var bytes = new StreamPacket(100, EPacketStatus.REQUEST, Encoding.UTF8.GetBytes("{\"id\":\"\"}")).ToBytes();
            client.GetStream().Write(bytes, 0, bytes.Length);
            Tirescan.Forms.BigMessageBox box = null;
            await TestApp.WaitUntil(() => (box = Application.OpenForms.OfType<Tirescan.Forms.BigMessageBox>().FirstOrDefault(b => b.Visible)) != null);
            box.DialogResult = DialogResult.OK;
            Assert.Equal(ErrorStrings.ERROR_VALMETIX_CMD_TITLE, box.Text);
            Assert.EndsWith(ErrorStrings.ID_IS_EMPTY, box.Message);
        }
        finally
        {
            mobile.stop();
        }
    });

    [Fact]
    public void ScannedCodesRunThroughConverterAndJson() => TestApp.RunMainWindow(async form =>
    {
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<VehiclePage>().Any()); // the main window is up
        var gui = TestApp.Gui;
        await gui.ExecuteApiCmdAsync("{\"change_vehicle\":\"car\"}");

        // typed as a keyboard-wedge scanner types: prefix Ctrl+F1, the code, suffix Shift+Ctrl+F1 (the default keys)
        await Type(form, "{\"id\":\"SCAN-1\",\"license_plate\":\"QR-7\"}");
        await TestApp.WaitUntil(() => Project.Id == "SCAN-1");
        Assert.Equal("QR-7", Project.LicensePlate);

        bool alwaysFormatted = gui.QrIsAlwaysFormatted;
        // a custom converter DLL in QR-Code\ turns "PLATE:<x>" into a command
        Directory.CreateDirectory(GuiController.CustomQrConverterDirectory);
        Compile(GuiController.CustomQrConverterLocation, @"
public class PlateConverter {
    public bool TranslateInput(string input, out string output) {
        output = input.StartsWith(""PLATE:"") ? ""{\""license_plate\"":\"""" + input.Substring(6) + ""\""}"" : null;
        return output != null;
    }
}");
        try
        {
            gui.LoadCustomerQrInterface();
            Assert.True(gui.IsCustomQrConverterLoaded);
            await gui.ExecuteQrCodeCmdAsync("PLATE:CONV-9");
            Assert.Equal("CONV-9", Project.LicensePlate);

            // typed text that neither the converter nor JSON takes: refused with a message when codes are always formatted
            gui.QrIsAlwaysFormatted = true;
            var box = Answer(DialogResult.OK);
            await Type(form, "plain text");
            Assert.NotEmpty(await box); // the parse error, shown under the barcode error title
            Assert.Equal(("SCAN-1", "CONV-9"), (Project.Id, Project.LicensePlate));
        }
        finally
        {
            gui.QrIsAlwaysFormatted = alwaysFormatted;
            File.Delete(GuiController.CustomQrConverterLocation);
            gui.LoadCustomerQrInterface();
        }
    });

    [Fact]
    public void ExtensionFromExtensionsFolderIsLoadedAndCalled() => TestApp.RunMainWindow(async form =>
    {
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<VehiclePage>().Any()); // the main window is up
        var gui = TestApp.Gui;
        await gui.ExecuteApiCmdAsync("{\"change_vehicle\":\"car\"}");
        Directory.CreateDirectory(GuiController.ExtensionsDirectory);
        string dll = GuiController.ExtensionsDirectory + "TestExtension.dll";
        Compile(dll, @"
public class TestExtension : Tirescan.Extension.CustomerExtensionBase {
    public override string ExtensionName => ""Test extension"";
    public override bool OnQrBarcodeScanned(string inputText, out string convertedText) {
        convertedText = ""{\""vin\"":\"""" + inputText + ""\""}"";
        return inputText.StartsWith(""EXT"");
    }
    public override void OnIDChanged(string id) { ApiCommandDelegate(""{\""comment\"":\""id is "" + id + ""\""}""); }
}");
        try
        {
            gui.LoadExtensions();
            Assert.True(gui.IsCustomerExtensionLoaded);
            Assert.Equal("Test extension", gui.CustomerExtension.ExtensionName);

            await gui.ExecuteQrCodeCmdAsync("EXT-42");
            Assert.Equal("EXT-42", Project.VIN);
            await gui.ExecuteApiCmdAsync("{\"id\":\"EXT-ID\"}");
            await TestApp.WaitUntil(() => Project.Comment == "id is EXT-ID");
        }
        finally
        {
            File.Delete(dll);
            gui.LoadExtensions();
        }

        // An extension whose constructor fails is not loaded: the loader keeps nothing of it.
        string failing = Path.Combine(NewDir(), "FailingExtension.dll");
        Compile(failing, @"
public class FailingExtension : Tirescan.Extension.CustomerExtensionBase {
    public FailingExtension() { throw new System.InvalidOperationException(""not set up""); }
    public override string ExtensionName => ""Failing extension"";
}");
        using var loader = new CustomerExtensionExecuter(Array.Empty<string>());
        Assert.ThrowsAny<Exception>(() => loader.LoadExtension(Path.GetDirectoryName(failing)));
        Assert.False(loader.ContextLoaded);
        Assert.Equal("", loader.ExtensionName);
    });

    [Fact]
    public void MilanixResultXmlDescribesTheMeasuredVehicle() => TestApp.RunMainWindow(async form =>
    {
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<VehiclePage>().Any()); // the main window is up
        await TestApp.Gui.ExecuteApiCmdAsync("{\"change_vehicle\":\"car\"}");
        await TestApp.Gui.ExecuteApiCmdAsync("{\"license_plate\":\"MX-1\",\"vin\":\"VIN-MX\",\"mileage\":\"4711\"}");
        string xml = Path.Combine(NewDir(), "result.xml");
        using var api = new Tirescan.Milanix.MilanixApi();
        Assert.True(api.CreateResultXml(Project, "checked", xml, false, false, new Version(1, 0), "HDP", "SN1", 1, Tirescan.Milanix.MilanixApi.GetXmlResultLanguage(new System.Globalization.CultureInfo("en"))));
        var doc = System.Xml.Linq.XDocument.Load(xml);
        Assert.Equal("MX-1", doc.Descendants("REGISTRATION").Single().Value);
        Assert.Equal("4711", doc.Descendants("ODOMETER").Single().Value);
        // the order system itself stays behind its licence check: the client refuses to go active
        Assert.ThrowsAny<Exception>(() => api.Connect());
        Assert.False(api.IsConnected);
    });

    [Fact]
    public void MilanixStatusControlWithReceivedOrdersStopsAtTheOrderSystemsLicence() => TestApp.RunMainWindow(async form =>
    {
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<VehiclePage>().Any()); // the main window is up
        var orders = TestApp.Gui.MilanixGetOrderList();
        var send = new CyneRa.PelleRio.AwnSend { Header = new CyneRa.PelleRio.AwnHeader { DId = "AWNTPTI000" }, Pos = 1 };
        send.Reference.Id = CyneRa.PelleRio.AwnReferenceId.Order;
        send.Reference.Order = "A100";
        send.Reference.LicensePlate = "KA-A 1";
        send.Data = new CyneRa.PelleRio.AwnOrder { OrderText = "tires", VehicleLicensePlate = "KA-A 1" };
        orders.Add(send); // as the order client lists an order it received
        var status = TestApp.All(form).OfType<MilanixStatusCtl>().Single();
        // Not connected, the strip stays hidden (it shows while connecting or connected): its controls are driven by raising their events.
        void Raise(string control, string onEvent) => typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(TestApp.All(status).Single(c => c.Name == control), new object[] { EventArgs.Empty });
        string worker = MilanixSettings.Default.AsaWorker;
        try
        {
            Assert.False(TestApp.Gui.IsMilanixApiConnected || status.Visible);
            // The order list dialog refreshes its list from the order system: refused (client not active), it closes; no order starts
            var box = Answer(DialogResult.OK);
            form.BeginInvoke(new Action(() => Raise("btnShowAsaOrders", "OnClick")));
            await box;
            await TestApp.WaitUntil(() => !Application.OpenForms.OfType<MilanixOrderDlg>().Any());
            Assert.Null(TestApp.Gui.MilanixCurrentOrder);
            Assert.Contains(send, orders.Cast<CyneRa.PelleRio.Interfaces.IAwnSend>());
            // The history dialog: its client is refused by the licence check, the dialog stays open with no results
            box = Answer(DialogResult.OK);
            form.BeginInvoke(new Action(() => Raise("btnShowHistory", "OnClick")));
            await box;
            MilanixHistoryDlg history = null;
            await TestApp.WaitUntil(() => (history = Application.OpenForms.OfType<MilanixHistoryDlg>().FirstOrDefault(d => d.Visible)) != null);
            Assert.Equal(0, TestApp.All(history).OfType<DataGridView>().Single().Rows.Count);
            history.Close();
            // The worker name typed into the strip is kept for the orders
            TestApp.All(status).OfType<TextBox>().Single().Text = "Worker 7";
            Raise("txtAsaWorker", "OnValidated");
            Assert.Equal(("Worker 7", "Worker 7"), (TestApp.Gui.GetMilanixWorker(), MilanixSettings.Default.AsaWorker));
        }
        finally
        {
            orders.Remove(send);
            TestApp.Gui.SetMilanixWorker(worker);
        }
    });

    /// <summary>Waits for the program's next message box, answers it as a user would and returns its text.</summary>
    internal static async Task<string> Answer(DialogResult answer)
    {
        Tirescan.Forms.BigMessageBox box = null;
        await TestApp.WaitUntil(() => (box = Application.OpenForms.OfType<Tirescan.Forms.BigMessageBox>().FirstOrDefault(b => b.Visible)) != null);
        box.DialogResult = answer;
        return box.Message;
    }

    /// <summary>Types into the main window through the X server (xdotool), as a keyboard-wedge scanner does.</summary>
    internal static async Task Type(Form form, string code)
    {
        await TestApp.Xdotool("windowfocus", "--sync", form.Handle.ToString());
        await TestApp.Xdotool("key", "ctrl+F1");
        await TestApp.Xdotool("type", "--delay", "10", code);
        await TestApp.Xdotool("key", "shift+ctrl+F1");
    }

    /// <summary>Builds a small plug-in assembly as a customer would, against the program's own SDK.</summary>
    private static void Compile(string dllPath, string source)
    {
        using var provider = new Microsoft.CSharp.CSharpCodeProvider();
        var options = new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = dllPath, GenerateInMemory = false };
        options.ReferencedAssemblies.Add("System.dll");
        options.ReferencedAssemblies.Add(typeof(GuiController).Assembly.Location);
        var result = provider.CompileAssemblyFromSource(options, source);
        Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<System.CodeDom.Compiler.CompilerError>()));
    }
}
