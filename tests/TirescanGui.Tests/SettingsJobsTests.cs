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
        // No licence file is made: the start gate (Program.PrepareTireScanApp) stays closed.
        var gui = GuiController.Instance;
        Assert.False(gui.IsLicenseAvailable);
        Assert.False(gui.ServiceMode);
        foreach (var module in new[] { ESoftwareModuleId.TS_Analyse, ESoftwareModuleId.TS_Tbr, ESoftwareModuleId.TS_Mobile, ESoftwareModuleId.TS_Ocr, ESoftwareModuleId.TS_Extended })
            Assert.False(gui.CheckForModule(module, false), module + " passed without a licence.");
        Assert.False(gui.CheckOcrLicenseState(false));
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
