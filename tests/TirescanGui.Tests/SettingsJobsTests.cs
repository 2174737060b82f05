using Tirescan.Core;
using Tirescan.Gui;

namespace TirescanGui.Tests;

/// <summary>
/// Issue 17 jobs that run without the started main window (the main window's start under Mono is
/// still being finished): tire articles and autocomplete.
/// </summary>
public class SettingsJobsTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "issue17-" + Guid.NewGuid().ToString("N"));

    public SettingsJobsTests() => Directory.CreateDirectory(folder);

    public void Dispose() => Directory.Delete(folder, true);

    [Fact]
    public async Task TireArticlesExportImportAndFeedTheAutocomplete()
    {
        // An own article list (the settings' "Own" source), exported again as the article DB does.
        var source = Path.Combine(folder, "articles.csv");
        File.WriteAllLines(source, new[]
        {
            "ID;Manufacturer;Model;TireSize;LoadIndex;SpeedIndex",
            "A1;Contour;Winter One;205/55 R16;91;H",
            "A2;Contour;Summer Two;225/45 R17;94;W",
            "B1;Rolling;Road;205/55 R16;91;V",
        });
        var db = new TireArticleDB();
        db.ImportCsv(source, true);
        var file = Path.Combine(folder, TireAutocompleteSourceHandler.TIRE_AUTOCOMPLETE_LIST_FILENAME);
        db.Export(file);

        var reread = new TireArticleDB();
        Assert.Equal(3, reread.ImportCsv(file, true).ArticleCount);
        Assert.Equal("225/45 R17", reread.Items.Single(a => a.ID == "A2").TireSize);

        // The article list the settings' autocomplete source points at feeds the tire info fields.
        var handler = new TireAutocompleteSourceHandler();
        Assert.Equal(3, handler.ReadTireAutocompleteList(file).ArticleCount);
        Assert.True(handler.AnyTireAutocompleteSourceAvailable);
        Assert.Equal(new[] { "Contour", "Rolling" }, handler.TireAutocompleteSource.Manufacturers);
        Assert.Equal(new[] { "Summer Two", "Winter One" }, await handler.TireAutocompleteSource.FilterModelsAsync("Contour"));
    }

    [Fact]
    public void LanguageChangeSetsDisplayAndOutputLanguage()
    {
        var settings = Tirescan.Gui.Properties.Settings.Default;
        var (language, output, identical) = (settings.Language, settings.OutputLanguage, settings.OutputLanguageIdenticalWithDisplayLanguage);
        try
        {
            // As the settings' view tab stores them: display German, printouts in French.
            settings.Language = "de";
            settings.OutputLanguage = "fr";
            settings.OutputLanguageIdenticalWithDisplayLanguage = false;
            GuiController.UpdateLanguage();
            Assert.Equal("de", Controller.DisplayLanguage.Name);
            Assert.Equal("fr", Controller.OutputLanguage.Name);

            settings.OutputLanguageIdenticalWithDisplayLanguage = true;
            GuiController.UpdateLanguage();
            Assert.Equal("de", Controller.OutputLanguage.Name);
        }
        finally
        {
            (settings.Language, settings.OutputLanguage, settings.OutputLanguageIdenticalWithDisplayLanguage) = (language, output, identical);
            GuiController.UpdateLanguage();
        }
    }

    [Fact]
    public void VisualInspectionDefinedInSettingsIsStoredAndRatesATire()
    {
        var settings = Tirescan.Gui.Properties.Settings.Default;
        var stored = settings.VisualInspectionList;
        try
        {
            // Defined in the settings' visual inspection list; SettingsForm.SaveSettings hands the list on.
            using var ctl = new VisualInspectionsSettingsCtl
            {
                VisualInspections = new[]
                {
                    new VisualInspectionDefinition
                    {
                        Enabled = true, InternID = "Sidewall cut", DisplayName = new Tirescan.Data.FixText("Sidewall cut"),
                        CriticalEnabled = true, CriticalBtnText = new Tirescan.Data.FixText("Cut"),
                        CriticalText = new Tirescan.Data.FixText("Cut; in the sidewall"), CriticalRecommendation = new Tirescan.Data.FixText("Replace the tire"),
                    },
                },
            };
            GuiController.Instance.VisualInspectionDefinitions = ctl.VisualInspections.ToArray();
            Assert.Single(settings.VisualInspectionList);

            // The next start reads the stored list back (GuiController.Init -> LoadVisualInspections).
            typeof(GuiController).GetMethod("LoadVisualInspections", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!
                .Invoke(GuiController.Instance, null);
            var definition = GuiController.Instance.FindMatchingVisualInspectionDefinition("Sidewall cut");
            Assert.NotNull(definition);
            Assert.Equal("Cut; in the sidewall", (string)definition.CriticalText);

            // Recorded on a tire as critical; the marginal level is not enabled for it.
            Assert.True(definition.TryCreateVisualInspection(Tirescan.Data.ERatingLevel.Bad, true, out var inspection));
            Assert.NotNull(inspection);
            Assert.False(definition.TryCreateVisualInspection(Tirescan.Data.ERatingLevel.Marginal, true, out _));
        }
        finally
        {
            settings.VisualInspectionList = stored;
        }
    }

    [Fact]
    public void WithoutLicenceTheStartGateAndEveryModuleGateRefuse()
    {
        // No licence file in a fresh folder: the start gate (Program.PrepareTireScanApp) stays closed.
        var licences = new LicenseController(Path.Combine(folder, "licenses"), new[] { 1001 });
        licences.InitLicenses();
        Assert.False(licences.IsLicenseAvailable);
        Assert.False(licences.IsLicenseValid);

        var gui = GuiController.Instance;
        Assert.False(gui.ServiceMode);
        foreach (var module in new[] { ESoftwareModuleId.TS_Analyse, ESoftwareModuleId.TS_Tbr, ESoftwareModuleId.TS_Mobile, ESoftwareModuleId.TS_Ocr, ESoftwareModuleId.TS_Extended })
            Assert.False(gui.CheckForModule(module, false), module + " passed without a licence.");
        Assert.False(gui.CheckOcrLicenseState(false));
    }

    [Fact]
    public async Task UpdateDownloadedFromTheStandInIsPreparedForExit()
    {
        // The licence server stand-in offers the newest file of its updates folder under downloads/.
        var updates = Directory.CreateDirectory(Path.Combine(folder, "updates")).FullName;
        File.WriteAllBytes(Path.Combine(updates, "TireScan_99.0.0.0.zip"), new byte[] { 0x50, 0x4B, 5, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        using var server = new LicenseServerStandIn.LicenseServerStandIn(updates);

        // As UpdateControl's install button does with the found update's DownloadUrl.
        var updater = new LANNELIO.SoftwareUpdater(Path.Combine(folder, "UpdateTemp"));
        Assert.True(await updater.DownloadUpdateAsync(new Uri(server.BaseAddress, "downloads/TireScan_99.0.0.0.zip"), new Tirescan.Forms.StatusToken()));
        Assert.True(File.Exists(updater.UpdateFile));
        try
        {
            GuiController.Instance.PrepareUpdateWhenClosing(updater);
            Assert.True(GuiController.IsSoftwareUpdateInPreparing);
            Assert.True(GuiController.SoftwareUpdater.IsUpdateFileAvailable);
        }
        finally
        {
            GuiController.Instance.PrepareUpdateWhenClosing(null);
        }
    }

    [Fact]
    public void CustomProjectFieldDefinedInSettingsIsFilledOnTheProject()
    {
        var gui = GuiController.Instance;
        var fields = gui.ProjectCustomPropertyFields;
        try
        {
            // Defined in the settings' custom field list (SettingsForm hands it to the controller).
            fields.Add(new Tirescan.Data.CustomTextProperty("Order number"));
            var project = new Tirescan.Data.PkwProject4W();
            project.CustomProperties.Add(new Tirescan.Data.CustomTextProperty("Order number", "4711"));

            // A project opened or created takes the app's fields (GuiController.10.cs) and keeps its values.
            gui.UpdateProjectByAppCustomProperties(project);
            Assert.Equal("4711", project.CustomProperties.GetByName("Order number").StringValue);

            // The project's field list (vehicle page) shows the field for input once loaded.
            using var form = new Form();
            var list = new CustomPropertyListCtl { CustomPropertyProvider = new CustomPropertyProvider(project) };
            form.Controls.Add(list);
            form.Show();
            Application.DoEvents();
            Assert.True(list.HasCustomProperties);
        }
        finally
        {
            fields.RemoveByName("Order number");
        }
    }
}
