using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui;
using static TirescanGui.Tests.TestApp;
using Settings = Tirescan.Gui.Properties.Settings;

namespace TirescanGui.Tests;

/// <summary>
/// Jobs in the main window: values from outside shown in the vehicle page, scans after a message box,
/// an opened project left unchanged, the article search under a filter and the own article list's template.
/// </summary>
public class InputJobsTests
{
    private static TireMapProject Project => (TireMapProject)Controller.Instance.Project;

    /// <summary>Waits for the program's next visible window of the type.</summary>
    private static async Task<T> Next<T>() where T : Form
    {
        T found = null;
        await WaitUntil(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null);
        return found;
    }

    private static VehiclePage Page(Form form) => All(form).OfType<VehiclePage>().Single(p => p.Project == Project);

    [Fact]
    public void ValuesFromTheWebApiShowInTheVehiclePage() => RunMainWindow(async form =>
    {
        await Gui.ExecuteApiCmdAsync("{\"change_vehicle\":\"car\"}");
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Tirescan.Core.Properties.Settings.Default.WebApiPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Gui.StartWebApi();
        try
        {
            using var http = new HttpClient();
            foreach (var call in new[] { "SetId?id=W-25", "SetVin?vin=VIN25", "SetLicensePlate?licensePlate=IN-25", "SetMileage?mileage=2525", "SetComment?comment=seen" })
                await http.GetStringAsync("http://127.0.0.1:" + Tirescan.Core.Properties.Settings.Default.WebApiPort + "/" + call);
            var page = Page(form);
            Assert.Equal(("W-25", "VIN25", "IN-25", "seen"), (Field<Control>(page, "txtId").Text, Field<Control>(page, "txtVin").Text, Field<Control>(page, "txtLicensePlate").Text, Field<Control>(page, "txtComment").Text));
            Assert.Equal(2525, Field<Tirescan.Forms.NumericTextBox>(page, "numMileage").Value);
        }
        finally
        {
            Gui.StopWebApi();
        }
    });

    [Fact]
    public void ScanAfterAMessageBoxReachesTheProgram() => RunMainWindow(async form =>
    {
        await Gui.ExecuteApiCmdAsync("{\"change_vehicle\":\"car\"}");
        // A scanned link: the program asks whether to open it; the user cancels.
        var box = InterfaceJobsTests.Answer(DialogResult.Cancel);
        await InterfaceJobsTests.Type(form, "http://127.0.0.1:9/order");
        Assert.Equal(string.Format(Tirescan.Gui.Properties.Strings.OpenUrlX, "http://127.0.0.1:9/order"), await box);
        await InterfaceJobsTests.Type(form, "{\"id\":\"AFTER-BOX\"}");
        await WaitUntil(() => Project.Id == "AFTER-BOX");
    });

    [Fact]
    public void OpenedProjectCountsAsUnchanged() => RunMainWindow(async form =>
    {
        string tisc = Path.Combine(Path.GetTempPath(), "i25-" + Guid.NewGuid().ToString("N") + ".tisc");
        Assert.True(TsProjectExporter.SaveProjectTo(new PkwProject4W { Id = "opened", LicensePlate = "OP 25", Comment = "kept" }, tisc, false));
        Assert.True(await Gui.OpenProject(tisc));
        await WaitUntil(() => Field<Control>(Page(form), "txtLicensePlate").Text == "OP 25");
        await Task.Delay(500);
        Assert.True(Gui.IsProjectFinishedOrUntouched);
        Assert.False(form.Text.EndsWith("*"), form.Text);
    });

    [Fact]
    public void InvalidDotIsMarkedWhileTyping() => RunMainWindow(async form =>
    {
        var car = new PkwProject4W();
        Gui.NewProject(car);
        await WaitUntil(() => All(form).OfType<TireBox>().Any(b => b.Tire == car.Tires[0]));
        var box = All(form).OfType<TireBox>().First(b => b.Tire == car.Tires[0]);
        box.SetTabPage(TireBox.ETireBoxTab.TabInfo);
        var info = All(box).OfType<TireInfoControl>().Single();
        var (dot, errors) = (Field<Tirescan.Forms.TsTextBox>(info, "txtDot"), Field<ErrorProvider>(info, "errorProvider"));
        dot.Text = "9923";
        Assert.NotEqual("", errors.GetError(dot));
        dot.Text = "1223";
        Assert.Equal("", errors.GetError(dot));
    });

    [Fact]
    public void ArticleSearchListsTheArticlesOfATypedFilter()
    {
        WithOwnArticleList((settings, own) => async form =>
        {
            File.WriteAllLines(own, new[] { "ID;Manufacturer;Model;TireSize", "A1;Contour;Winter One;205/55 R16", "A2;Contour;Summer Two;225/45 R17", "B1;Rolling;Road;205/55 R16" });
            settings.AutocompleteListSource = (int)AutocompleteListSource.Own;
            await Gui.ReadTireAutocompleteListAsync();
            var car = new PkwProject4W();
            Gui.NewProject(car);
            await WaitUntil(() => All(form).OfType<TireBox>().Any(b => b.Tire == car.Tires[0]));
            var box = All(form).OfType<TireBox>().First(b => b.Tire == car.Tires[0]);
            box.SetTabPage(TireBox.ETireBoxTab.TabInfo);
            form.BeginInvoke(new Action(() => Click(Field<Control>(All(box).OfType<TireInfoControl>().Single(), "btnSearchTire"))));
            var dialog = await Next<FindTireDlg>();
            var grid = All(dialog).OfType<TireArticleDataGridView>().Single();
            await WaitUntil(() => grid.Rows.Count == 3);
            dialog.SearchKeyword = "Contour";
            await WaitUntil(() => grid.Rows.Count == 2);
            dialog.DialogResult = DialogResult.Cancel;
        });
    }

    [Fact]
    public void OwnArticleListStartsFromTheShippedTemplate()
    {
        WithOwnArticleList((settings, own) => async form =>
        {
            File.Delete(own);
            settings.AutocompleteListSource = (int)AutocompleteListSource.Own;
            form.BeginInvoke(new Action(() => Click(Field<Control>(form, "btnSettings"))));
            var dialog = await Next<SettingsForm>();
            Field<TabControl>(dialog, "tabControl").SelectedTab = Field<TabPage>(dialog, "tabInputs");
            // The list's folder is opened in the file manager; where there is none, the program says so (answered).
            bool clicked = false;
            form.BeginInvoke(new Action(() => { Click(Field<Control>(dialog, "btnOpenAutocompleteSourceFile")); clicked = true; }));
            await WaitUntil(() => { Application.OpenForms.OfType<Tirescan.Forms.BigMessageBox>().FirstOrDefault(b => b.Visible)?.DialogResult = DialogResult.OK; return clicked; });
            dialog.DialogResult = DialogResult.Cancel;
            Assert.True(File.Exists(own));
            var articles = new TireArticleDB();
            articles.ImportCsv(own, true);
            Assert.True(articles.Items.ContainsManufacturer && articles.Items.ContainsAdditionalLabels);
        });
    }

    /// <summary>Runs the steps in the main window; the article list source and the machine's own list file are put back afterwards.</summary>
    private static void WithOwnArticleList(Func<Settings, string, Func<MainForm, Task>> steps)
    {
        var settings = Settings.Default;
        var source = settings.AutocompleteListSource;
        string own = TireAutocompleteSourceHandler.LOCAL_FILEPATH_OWN, kept = File.Exists(own) ? File.ReadAllText(own) : null;
        RunMainWindow(async form =>
        {
            try
            {
                await steps(settings, own)(form);
            }
            finally
            {
                settings.AutocompleteListSource = source;
                if (kept != null)
                    File.WriteAllText(own, kept);
                else
                    File.Delete(own);
            }
        });
    }
}
