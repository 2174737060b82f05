using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui;
using static TirescanGui.Tests.TestApp;
using Settings = Tirescan.Gui.Properties.Settings;

namespace TirescanGui.Tests;

/// <summary>
/// Jobs in the main window: tire articles, OCR of a tire photo, visual inspections, custom
/// project fields and the language with its translation table.
/// </summary>
public class ArticleJobsTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "article-jobs-" + Guid.NewGuid().ToString("N"));

    public ArticleJobsTests() => Directory.CreateDirectory(folder);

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
    public void TyreProListTakesTheDualLoadIndexOutOfTheSize()
    {
        var source = Path.Combine(folder, "tyrepro.csv");
        File.WriteAllLines(source, new[] { "idMatchCode;SearchPatterns;Manufacturer;Model;Season;Size;Load;Speed", "V1;;CONTOUR;Van One;Sommer;215/65 R16C (109/107T);109;T" });
        var db = new TireArticleDB();
        db.ImportTyreProCsv(source);
        var article = db.Items.Single();
        Assert.Equal(("109/107", "215/65 R16C"), (article.LoadIndex, article.TireSize));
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
    public void PrintoutLanguagePickedAgainAfterTheDisplayLanguageToggleIsStored()
    {
        var settings = Settings.Default;
        var (password, output, identical) = (settings.AppPasswordEncrypted, settings.OutputLanguage, settings.OutputLanguageIdenticalWithDisplayLanguage);
        TestApp.RunMainWindow(form =>
        {
            try
            {
                (settings.AppPasswordEncrypted, settings.OutputLanguage, settings.OutputLanguageIdenticalWithDisplayLanguage) = ("", "de", false);
                // The view tab's printouts in German; "Output in the display language" ticked and unticked stores the
                // display language, which the box shows: German picked again is stored, kept with OK.
                using var answers = new Answers();
                answers.Then<SettingsForm>(dlg =>
                {
                    var (box, same) = (Field<ComboBox>(dlg, "cboOutputLanguage"), Field<CheckBox>(dlg, "checkOutLanguageSameDisplayLanguage"));
                    Click(same);
                    Click(same);
                    Assert.Equal(settings.OutputLanguage, box.SelectedValue);
                    box.SelectedValue = "de";
                    Click(Field<Control>(dlg, "btnOk"));
                });
                TestApp.Gui.ShowSettingsDlg(ESettingsTabs.TabGeneral);
                answers.AssertDone();
                Assert.Equal("de", Controller.OutputLanguage.Name);
            }
            finally
            {
                (settings.AppPasswordEncrypted, settings.OutputLanguage, settings.OutputLanguageIdenticalWithDisplayLanguage) = (password, output, identical);
                TestApp.Gui.UpdateSettings();
            }
            return Task.CompletedTask;
        });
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

            // Seen in the tire's rating and on the printout (as the tire box's inspection button records it).
            var printout = Path.Combine(folder, "printout.html");
            TestApp.RunMainWindow(form =>
            {
                var car = new PkwProject4W();
                TestApp.Gui.NewProject(car);
                Controller.Instance.SetVisualInspection(car.Tires[0], inspection);
                Assert.Equal(Tirescan.Data.ERatingLevel.Bad, car.Tires[0].Rating.GeneralRatingLevel);
                Controller.Instance.SaveHtmlPrintout(printout);
                return Task.CompletedTask;
            });
            // The first page recommends, a later page lists the finding.
            var pages = Directory.GetFiles(folder, "printout*.html").OrderBy(f => f).Select(File.ReadAllText).ToArray();
            Assert.Contains("Replace the tire", pages[0]);
            Assert.Contains(pages.Skip(1), page => page.Contains("Cut; in the sidewall"));
        }
        finally
        {
            settings.VisualInspectionList = stored;
        }
    }

    [Fact]
    public void SupplierListDownloadedOverFtpIsAppliedToOneTireTheAxleAndAllTires()
    {
        using var ftp = LANNELIODatabase.Tests.RemoteServer.Ftp();
        // The supplier's list (Radius format: ID;Manufacturer;Model;Season;Size;Load;Speed) in the export folder on the server.
        File.WriteAllLines(Path.Combine(ftp.Folder, TireAutocompleteSourceHandler.REMOTE_FILENAME_RADIUS), new[]
        {
            "ID;Manufacturer;Model;Season;Size;LI;SI",
            "R1;contour;Sport One;S;205/55 R16;91;H",
            "R2;contour;Summer Two;S;225/45 R17;94;W",
            "R3;rolling;Road;S;195/65 R15;91;V",
        });
        var settings = Settings.Default;
        var (source, exportPath) = (settings.AutocompleteListSource, settings.DefaultExportPath);
        TestApp.RunMainWindow(async form =>
        {
            try
            {
                // Settings' inputs tab: source Radius, export folder on the FTP server; saved and reloaded (SettingsForm).
                settings.AutocompleteListSource = (int)AutocompleteListSource.Radius;
                settings.DefaultExportPath = $"ftp://tester:secret@127.0.0.1:{ftp.Port}/";
                TestApp.Gui.UpdateFtpExport();
                var info = await TestApp.Gui.UpdateTireAutocompleteListAsync(true, true);
                Assert.Equal(3, info.ArticleCount);
                Assert.Equal(new[] { "Contour", "Rolling" }, TestApp.Gui.GetTireAutocompleteSource().Manufacturers);

                var car = new PkwProject4W();
                TestApp.Gui.NewProject(car);
                var tire = car.Tires[0];
                var axle = Controller.Instance.GetTiresOnAxle(tire.GetLocation().Axle).Cast<TireMap>().ToArray();
                // The search button of the tire's info tab opens FindTireDlg; each apply button sets the article.
                using var answers = new Answers();
                foreach (var (id, button) in new[] { ("R3", "btnAcceptForAll"), ("R1", "btnAcceptAxlewise"), ("R2", "btnOk") })
                {
                    answers.Then<FindTireDlg>(async dlg =>
                    {
                        // The article shown in the Info fields filters the list: the filter is cleared, as a user does.
                        Click(Field<Control>(dlg, "btnClearFilter"));
                        var grid = TestApp.All(dlg).OfType<TireArticleDataGridView>().Single();
                        await TestApp.WaitUntil(() => grid.Enabled && grid.Rows.Count == 3 && !Field<System.Windows.Forms.Timer>(dlg, "timerInputDelay").Enabled);
                        dlg.SelectedTireArticle = dlg.TireArticles.Single(a => a.ID == id);
                        Click(Field<Control>(dlg, button));
                    });
                    await TestApp.WaitUntil(() => TestApp.All(form).OfType<TireBox>().Any(b => b.Tire == tire));
                    var box = TestApp.All(form).OfType<TireBox>().First(b => b.Tire == tire);
                    box.SetTabPage(TireBox.ETireBoxTab.TabInfo);
                    Click(Field<Control>(TestApp.All(box).OfType<TireInfoControl>().Single(), "btnSearchTire"));
                }
                answers.AssertDone();
                // The tire box's Info fields show the article chosen last at once.
                var fields = TestApp.All(TestApp.All(form).OfType<TireBox>().First(b => b.Tire == tire)).OfType<TireInfoControl>().Single();
                Assert.Equal(("Contour", "Summer Two", "225/45 R17"), (Field<Control>(fields, "txtManufacturer").Text, Field<Control>(fields, "txtModel").Text, Field<Control>(fields, "txtTireSize").Text));
                Assert.Equal(new[] { "R2", "R1", "R3", "R3" }, new[] { tire, axle.First(t => t != tire) }.Concat(car.Tires.Except(axle)).Select(t => t.ArticleId));
                Assert.Equal(("Contour", "225/45 R17", "94", "W"), (tire.Manufacturer, tire.TireSize, tire.LoadIndex, tire.SpeedIndex));
            }
            finally
            {
                (settings.AutocompleteListSource, settings.DefaultExportPath) = (source, exportPath);
                TestApp.Gui.UpdateFtpExport();
            }
        });
    }

    [Fact]
    public void TranslationTableEditedInTheSettingsIsSavedAndTranslates()
    {
        var handler = TestApp.Gui.TranslationTableHandler;
        var password = Settings.Default.AppPasswordEncrypted;
        TestApp.RunMainWindow(async form =>
        {
            // The program's table (Files/TranslationTable.csv, copied at the start) is read without MONO_IOMAP.
            Assert.True(File.Exists(handler.FilePath), handler.FilePath);
            var original = File.ReadAllText(handler.FilePath);
            try
            {
                // No operator is defined: the settings open without their password.
                Settings.Default.AppPasswordEncrypted = "";
                using var answers = new Answers();
                answers.Then<SettingsForm>(async settings =>
                {
                    // The view tab's button opens the table editor beside the settings.
                    Click(Field<Control>(settings, "btnOpenTranslationTable"));
                    var editor = Application.OpenForms.OfType<TranslationTableDlg>().Single();
                    // A row typed into the editor's grid, kept with its OK button.
                    Field<System.Data.DataTable>(editor, "internDataTable").Rows.Add("T_SIDEWALL", "Sidewall", "Seitenwand");
                    Click(Field<Control>(editor, "btnOk"));
                    await TestApp.WaitUntil(() => editor.IsDisposed || !editor.Visible);
                    settings.DialogResult = DialogResult.Cancel;
                });
                TestApp.Gui.ShowSettingsDlg(ESettingsTabs.TabGeneral);
                answers.AssertDone();
                Assert.Contains("T_SIDEWALL;Sidewall;Seitenwand", File.ReadAllText(handler.FilePath));
                Assert.Equal("Seitenwand", handler.Translate("{T_SIDEWALL}", new System.Globalization.CultureInfo("de")));
            }
            finally
            {
                Settings.Default.AppPasswordEncrypted = password;
                File.WriteAllText(handler.FilePath, original);
                handler.ReadFile();
            }
        });
    }

    [Fact]
    public void TirePhotoIsReadByOcrCheckedCorrectedAndAppliedToTheAxle()
    {
        using var server = new OcrServerStandIn.OcrServerStandIn(new Dictionary<string, int> { ["token-1"] = 10 });
        var settings = Settings.Default;
        var (level, axlewise) = (settings.OcrVerificationLevel, settings.OcrAllowApplyAxlewise);
        TestApp.RunMainWindow(async form =>
        {
            try
            {
                var car = new PkwProject4W();
                TestApp.Gui.NewProject(car);
                var tire = car.Tires[0];
                using var answers = new Answers();
                // Without a TS_Ocr licence the tire box's OCR start is refused with a message: the test begins behind that gate.
                answers.Then<BigMessageBox>(box => box.DialogResult = DialogResult.OK);
                Assert.False(await TestApp.Gui.ShowStartOcrDlg(tire));

                Tirescan.Ocr.Properties.Settings.Default["OcrServerAddress"] = server.ApiAddress.ToString();
                Tirescan.Ocr.OcrRApi.TempDir = Path.Combine(folder, "OCR");
                Controller.Instance.SetOcrTokenKey("token-1");
                settings.OcrVerificationLevel = (int)VerificationUserLevel.ShowResult;
                settings.OcrAllowApplyAxlewise = true;
                var photo = new Bitmap(1000, 400);
                using (var graphics = Graphics.FromImage(photo))
                using (var font = new Font(FontFamily.GenericSansSerif, 40, FontStyle.Bold))
                {
                    graphics.Clear(Color.White);
                    foreach (var (line, i) in new[] { "MAXRUN", "Sprot", "205/55 R16 91V", "DOT 4B7X 1223" }.Select((l, i) => (l, i)))
                        graphics.DrawString(line, font, Brushes.Black, 40, 20 + 80 * i);
                }
                tire.Pictures.Add(Controller.Instance.CreateTireScanPhoto(photo, "label"));

                // The photo is confirmed in OcrCheckPhotoDlg, then read by the OCR server.
                answers.Then<OcrCheckPhotoDlg>(dlg => Click(Field<Control>(dlg, "btnOk")));
                var index = TestApp.Gui.ConfirmOcrPhoto(tire, 0);
                Assert.Equal(0, index);
                var result = await Controller.Instance.StartOcrOnTireAsync(tire, tire.Pictures[index], CancellationToken.None);

                // The result is shown for checking: a click on the model's photo opens OcrCorrectionDlg, where it is corrected.
                answers.Then<OcrCheckDlg>(dlg =>
                {
                    var model = TestApp.All(dlg).OfType<OcrLabelBox>().Single(b => b.OcrLabel == result.Result.Model);
                    Click(Field<Control>(model, "pbPhoto"), new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    Assert.Equal("Sport", model.OcrLabel.Text);
                    Field<RadioButton>(dlg, "radioAxle").Checked = true;
                    Click(Field<Control>(dlg, "btnOk"));
                }).Then<OcrCorrectionDlg>(dlg =>
                {
                    Field<TextBox>(dlg, "txtOcrText").Text = "Sport";
                    Click(Field<Control>(dlg, "btnOk"));
                });
                Assert.True(TestApp.Gui.HandleOcrResult(result));
                answers.AssertDone();
                foreach (var onAxle in Controller.Instance.GetTiresOnAxle(tire.GetLocation().Axle).Cast<TireMap>())
                    Assert.Equal(("MAXRUN", "Sport", "205/55R16"), (onAxle.Manufacturer, onAxle.Model, onAxle.TireSize));
                Assert.Equal("", car.Tires.Last().Model ?? "");
            }
            finally
            {
                (settings.OcrVerificationLevel, settings.OcrAllowApplyAxlewise) = (level, axlewise);
            }
        });
    }

    [Fact]
    public void CustomProjectFieldAddedInTheSettingsIsFilledAndSavedWithTheProject()
    {
        var settings = Settings.Default;
        var (password, fields) = (settings.AppPasswordEncrypted, settings.CustomProjectPropertyFieldsXml);
        var file = Path.Combine(folder, "custom.tisc");
        TestApp.RunMainWindow(async form =>
        {
            try
            {
                settings.AppPasswordEncrypted = "";
                var car = new PkwProject4W();
                TestApp.Gui.NewProject(car);
                // Settings, custom fields: "add" opens CustomPropertyFieldDlg; the settings are kept with OK.
                using var answers = new Answers();
                answers.Then<SettingsForm>(dlg =>
                {
                    Click(Field<Control>(dlg, "btnAddDefaultProjectCustomField"));
                    Assert.True(Field<DataGridView>(dlg, "gridCustomProjectInfos").Rows.Cast<DataGridViewRow>().Last().Selected, "the added field is not selected");
                    Click(Field<Control>(dlg, "btnOk"));
                }).Then<CustomPropertyFieldDlg>(dlg =>
                {
                    dlg.CustomFieldName = "Order number";
                    Click(dlg.ButtonOk);
                });
                TestApp.Gui.ShowSettingsDlg(ESettingsTabs.CustomVehicleInfoList);
                answers.AssertDone();
                Assert.IsType<CustomTextProperty>(TestApp.Gui.ProjectCustomPropertyFields.GetByName("Order number"));

                // The vehicle page's field list shows the project's new field; the value typed in is saved with the project.
                await TestApp.WaitUntil(() => TestApp.All(form).OfType<CustomTextPropertyFieldCtl>().Any(c => c.CustomProperty?.Name == "Order number"));
                var field = TestApp.All(form).OfType<CustomTextPropertyFieldCtl>().First(c => c.CustomProperty.Name == "Order number");
                Field<AutocompleteTextBox>(field, "txtValue").Text = "4711";
                Assert.Equal("4711", car.CustomProperties.GetByName("Order number").StringValue);
                Assert.True(TsProjectExporter.SaveProjectTo(car, file, false));
                Assert.Equal("4711", Controller.Instance.OpenProjectFromGuf(file).CustomProperties.GetByName("Order number").StringValue);
            }
            finally
            {
                (settings.AppPasswordEncrypted, settings.CustomProjectPropertyFieldsXml) = (password, fields);
                TestApp.Gui.UpdateSettings();
            }
        });
    }

    /// <summary>Answers the dialogs a job opens, in their order, as a user does; another dialog is noted and cancelled.</summary>
    private sealed class Answers : IDisposable
    {
        private readonly Queue<(Type Type, Func<Form, Task> Answer)> queue = new();
        private readonly HashSet<Form> seen = new(Application.OpenForms.Cast<Form>());
        private readonly System.Windows.Forms.Timer timer = new() { Interval = 100 };
        private readonly List<string> unexpected = new();

        public Answers()
        {
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        public Answers Then<T>(Action<T> answer) where T : Form => Then<T>(form => { answer(form); return Task.CompletedTask; });

        public Answers Then<T>(Func<T, Task> answer) where T : Form
        {
            queue.Enqueue((typeof(T), form => answer((T)form)));
            return this;
        }

        public void AssertDone()
        {
            Assert.True(unexpected.Count == 0, string.Join("\n", unexpected));
            Assert.Empty(queue);
        }

        private void Answer()
        {
            seen.RemoveWhere(form => form.IsDisposed || !form.Visible);
            foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form is WaitingForm || form is MainForm || !form.Visible || !seen.Add(form))
                    continue;
                if (queue.Count > 0 && queue.Peek().Type.IsInstanceOfType(form))
                {
                    var answer = queue.Dequeue().Answer;
                    form.BeginInvoke(new Action(async () =>
                    {
                        try
                        {
                            await answer(form);
                        }
                        catch (Exception ex)
                        {
                            unexpected.Add(ex.ToString());
                            form.DialogResult = DialogResult.Cancel;
                        }
                    }));
                }
                else if (form.Modal)
                {
                    unexpected.Add(form.GetType().Name + ": " + (form is BigMessageBox box ? box.Message : form.Text));
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        public void Dispose() => timer.Dispose();
    }
}
