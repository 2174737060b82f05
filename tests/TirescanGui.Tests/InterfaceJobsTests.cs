using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using LANNELIO.Connection;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui;

namespace TirescanGui.Tests;

/// <summary>
/// The main program's interfaces to other programs (issue 16), each started as GuiController starts it, behind the
/// licence gate (TestApp.Start). Module gates stay: the mobile server is started where the TS_Mobile check would.
/// </summary>
public class InterfaceJobsTests
{
    private static TireMapProject Project => (TireMapProject)Controller.Instance.Project;

    private static int FreePort()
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

            await Get("SaveXmlFileTo?path=" + Uri.EscapeDataString(Path.Combine(dir, "v.xml")));
            Assert.Contains("id=\"W-1\"", File.ReadAllText(Path.Combine(dir, "v.xml")));
            await Get("SaveProtocol?path=" + Uri.EscapeDataString(Path.Combine(dir, "v.pdf")));
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(dir, "v.pdf")));
            await Get("SaveProjectFileTo?path=" + Uri.EscapeDataString(Path.Combine(dir, "v.tisc")));
            await Get("SetId?id=W-2");
            Assert.Equal("<status>OK</status>", await Get("OpenProject?path=" + Uri.EscapeDataString(Path.Combine(dir, "v.tisc"))));
            Assert.Equal("W-1", Project.Id);
            Assert.Equal("<status>OK</status>", await Get("LoadParameterSet?name=" + Controller.Instance.GetAllParametersets().First().Name));

            Assert.Contains("SetLicensePlate", await Get("Help"));
            Assert.Equal("<error>Invalid function call for /NoSuchFunction: Function not found</error>", await Get("NoSuchFunction"));
            Assert.StartsWith("<error>Invalid function call for /SetMileage?mileage=many", await Get("SetMileage?mileage=many"));
            Assert.Equal(1234, Project.Mileage);
        }
        finally
        {
            TestApp.Gui.StopWebApi();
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
        Tirescan.Gui.Properties.Settings.Default.AutoShowUpOrderList = false;
        try
        {
            using var client = new TcpClient("127.0.0.1", mobile.TcpPort);
            var stream = client.GetStream();
            StreamPacket Ask(uint type, string data)
            {
                var bytes = new StreamPacket(type, EPacketStatus.REQUEST, Encoding.UTF8.GetBytes(data)).ToBytes();
                stream.Write(bytes, 0, bytes.Length);
                var answer = StreamPacket.Read(stream);
                Assert.Equal(type, answer.Type);
                return answer;
            }

            string orderId = "M-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal(new byte[] { 0 }, Ask(300, orderId).Data);
            Assert.Equal(EPacketStatus.REQUEST_ANSWER_OK, Ask(100, "{\"id\":\"" + orderId + "\",\"license_plate\":\"MOB-1\"}").Status);
            await TestApp.WaitUntil(() => gui.GetOrderInfoList().Any(o => o.ID == orderId));
            Assert.Equal("MOB-1", gui.GetOrderInfoList().Single(o => o.ID == orderId).Licenseplate);
            Assert.Equal(new byte[] { 1 }, Ask(300, orderId).Data);

            Assert.Contains("<root", Encoding.UTF8.GetString(Ask(200, "").Data));
            Assert.Equal(8, Ask(400, "").Data.Length);
            Assert.Equal(EPacketStatus.REQUEST_ANSWER_OK, Ask(401, "").Status);
            Assert.StartsWith("<", Encoding.UTF8.GetString(Ask(500, "").Data).TrimStart('\uFEFF')); // the car's custom fields (XML)
            Assert.StartsWith("<", Encoding.UTF8.GetString(Ask(501, "").Data).TrimStart('\uFEFF'));

            Ask(101, "{\"id\":\"QR-MOBILE\"}");
            await TestApp.WaitUntil(() => Project.Id == "QR-MOBILE");

            var order = gui.GetOrderInfoList().Single(o => o.ID == orderId);
            gui.DeleteOrder(order);
            Assert.DoesNotContain(gui.GetOrderInfoList(), o => o.ID == orderId);
            Assert.False(Directory.Exists(order.OrderDirectroy));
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

        await gui.ExecuteQrCodeCmdAsync("{\"id\":\"SCAN-1\",\"license_plate\":\"QR-7\"}");
        Assert.Equal("SCAN-1", Project.Id);
        Assert.Equal("QR-7", Project.LicensePlate);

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

            // text that neither the converter nor JSON takes: refused when codes are always formatted
            gui.QrIsAlwaysFormatted = true;
            await Assert.ThrowsAnyAsync<Exception>(() => gui.ExecuteQrCodeCmdAsync("plain text"));
            Assert.Equal("SCAN-1", Project.Id);
        }
        finally
        {
            gui.QrIsAlwaysFormatted = false;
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
