using System.Reflection;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui;
using static TirescanGui.Tests.TestApp;
using TirescanCore.Tests;

namespace TirescanGui.Tests;

/// <summary>
/// The tire views, the 3-D analysis, the photo gallery and the rating parameters, each run
/// from the tire boxes and bars of the main window on a car whose tires are measured (6 mm grooves), with the
/// dialogs answered as a user answers them.
/// </summary>
public class ViewJobsTests
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "ViewJobsTests", Guid.NewGuid().ToString("N"));

    public ViewJobsTests()
    {
        // Each job starts from the program's default settings (other tests save theirs, e.g. a linked device).
        File.Delete(System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
        Tirescan.Gui.Properties.Settings.Default.Reload();
        Tirescan.Gui.Properties.GuiSettings.Default.Reload();
    }

    [Fact]
    public void TireViewsAndRotation() => Run(async (form, car) =>
    {
        var tire = car.Tires[0];
        var box = TireBoxOf(form, tire);
        // The tabs of the tire box: depth line, ratings and back to the tread depth view.
        Field<CheckBox>(box, "checkTabDepthLine").Checked = true;
        Assert.Contains(TestApp.All(box), c => c is DepthLineView);
        Field<CheckBox>(box, "checkTabRatings").Checked = true;
        Assert.Equal(LANNELIO.Properties.Strings.Ok, Field<Label>(TestApp.All(box).OfType<TireRatingView>().Single(), "lblTreadDepths").Text);
        // The segments tab: the thumbnail of the tire is rendered (in the background).
        Field<CheckBox>(box, "checkTabTireSegments").Checked = true;
        var thumbnail = Field<ThumbnailCtl>(TestApp.All(box).OfType<TireSegmentSelectionCtl>().Single(), "thumbnailMain");
        await TestApp.WaitUntil(() => thumbnail.Image?.Width > 24);
        Field<CheckBox>(box, "checkTabTread").Checked = true;
        Assert.Same(tire, box.SelectedTireSegment);

        // The tread sectors edit dialog opens on the tire and is confirmed.
        await Modal<TireSectorsEditDlg>(() => Click(Field<Control>(box, "btnEditMap")), async dlg =>
        {
            Assert.Same(tire, dlg.Tire);
            dlg.ButtonOk.PerformClick();
            await Task.Yield();
        });

        // The tire stack separation of the debug menu: the scan is no stack of four, so the dialog offers four equal
        // slices with a note; accepted, the debug item shows the accepted slices once more.
        var separations = new List<(int, bool)>();
        using (var answer = new System.Windows.Forms.Timer { Interval = 100 })
        {
            answer.Tick += (s, e) =>
            {
                foreach (var dlg in Application.OpenForms.OfType<TireSeparationDlg>().Where(d => d.Visible && d.DialogResult == DialogResult.None).ToArray())
                {
                    separations.Add((dlg.GetSeparations().SeparationsCount, dlg.ShowNote));
                    dlg.ButtonOk.PerformClick();
                }
            };
            answer.Start();
            Field<ToolStripItem>(box, "runSeparationToolStripMenuItem").PerformClick();
        }
        Assert.Equal(new[] { (4, true), (4, false) }, separations);

        // Rotating by 180° turns the scan: the first cell (left empty) becomes the last. The rating is cleared and
        // made anew in the background; the next project replaces the tire box only after that.
        tire[0] = Coordinate.InvalidValue;
        var ratings = 0;
        MapEventHandler onRated = (s, e) => ratings += e.Map == tire ? 1 : 0;
        TestApp.Gui.TireRatingChanged += onRated;
        Field<ToolStripItem>(box, "btnRotateTire").PerformClick();
        await TestApp.WaitUntil(() => ratings == 2 && tire[tire.Length - 1] == Coordinate.InvalidValue && tire[0] != Coordinate.InvalidValue);
        TestApp.Gui.TireRatingChanged -= onRated;

        // In a custom project the tire's position is chosen in the position selection: front axle, left.
        var custom = new CustomTireProject();
        var customTire = custom.AddTire();
        TestApp.Gui.NewProject(custom);
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<DetailedTireBox>().Any(b => b.Tire == customTire));
        var detailed = TestApp.All(form).OfType<DetailedTireBox>().First(b => b.Tire == customTire);
        await Modal<TirePositionSelectionDlg>(() => Click(Field<Control>(detailed, "btnPosNumber")), async dlg =>
        {
            dlg.TirePosition = new LANNELIO.TirePosition(1, LANNELIO.ESide.Left);
            dlg.ButtonOk.PerformClick();
            await Task.Yield();
        });
        Assert.Equal((1, LANNELIO.ESide.Left), (customTire.GetLocation().Axle, customTire.GetLocation().AxlePos));
    });

    [Fact]
    public void TwinUncheckedInThePositionSelectionIsStored() => Run(async (form, car) =>
    {
        var custom = new CustomTireProject();
        var customTire = custom.AddTire();
        TestApp.Gui.NewProject(custom);
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<DetailedTireBox>().Any(b => b.Tire == customTire));
        var detailed = TestApp.All(form).OfType<DetailedTireBox>().First(b => b.Tire == customTire);
        // Second axle, left, inner twin; then the inner twin is unchecked again.
        await Modal<TirePositionSelectionDlg>(() => Click(Field<Control>(detailed, "btnPosNumber")), async dlg =>
        {
            dlg.TirePosition = new LANNELIO.TirePosition(2, LANNELIO.ESide.Left, LANNELIO.ETwinType.InnerTwin);
            Field<CheckBox>(TestApp.All(dlg).OfType<TirePositionSelection>().Single(), "checkInnerTire").Checked = false;
            dlg.ButtonOk.PerformClick();
            await Task.Yield();
        });
        var stored = customTire.GetLocation();
        Assert.Equal((2, LANNELIO.ESide.Left, LANNELIO.ETwinType.Single), (stored.Axle, stored.AxlePos, stored.TwinTirePos));
    });

    [Fact]
    public void AnalysisCropsMeasuresFiltersAndSavesAScreenshot() => Run(async (form, car) =>
    {
        var tire = car.Tires[1];
        var screenshot = Path.Combine(dir, "screen.jpg");
        // A noise spike that the median filter takes away.
        tire[100 * tire.Width + 220] = 150;
        // The page stands behind the TS_Analyse check of GuiController.ShowAnalysisPage (no licence is made):
        // the test begins behind it and opens the page as that method does once the check has passed.
        await Modal<DefaultDialogForm>(() =>
        {
            using var page = new DefaultDialogForm { Width = (int)(form.Width * 0.8f), Height = (int)(form.Height * 0.8f) };
            var analysisView = new AnalysisView(tire) { Dock = DockStyle.Fill };
            page.Controls.Add(analysisView);
            analysisView.ZoomToFit();
            page.ShowDialog(form);
        }, async dlg =>
        {
            var view = TestApp.All(dlg).OfType<AnalysisView>().Single();
            var mapBox = Field<MapBox>(view, "mapBox");
            await TestApp.WaitUntil(() => view.MeasureImage != null && !Application.OpenForms.OfType<WaitingForm>().Any());
            Point At(float mmX, float row) => Point.Round(mapBox.GetOffsetPoint(mmX / tire.FactorX * mapBox.Image.Width / tire.Width, row * mapBox.Image.Height / tire.Height));

            // Colour bar range.
            var bar = Field<ColorBarControl.TrackColorBar>(view, "trackColorBar");
            bar.TrackValueMin = 90;
            await TestApp.WaitUntil(() => view.MinimumZ == 90 && !Application.OpenForms.OfType<WaitingForm>().Any());

            // Median filter: the spike goes.
            await Modal<FilterForm>(() => Field<ToolStripItem>(view, "tbtnMedianFilter").PerformClick(), async filter =>
            {
                filter.MedianAxial = filter.MedianRadial = 2;
                filter.ButtonOk.PerformClick();
                await Task.Yield();
            });
            await TestApp.WaitUntil(() => tire[100 * tire.Width + 220] < 110);

            // Measures: depth in a groove, stamp depth, point to point across the tread.
            async Task ClickAt(Point p, bool whenWorkedOut = false)
            {
                Mouse(mapBox, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                // The stamp under the cursor is worked out in the background before a click places it.
                await TestApp.WaitUntil(() => !whenWorkedOut || Field<MeasureLabel>(view, "previewLabel").MeasurePoint.IsValid);
                Mouse(mapBox, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                Mouse(mapBox, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                Mouse(mapBox, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
            Field<ToolStripItem>(view, "btnMeasureSurEnvDistance").PerformClick();
            await ClickAt(At(50, 100));
            Field<ToolStripSplitButton>(view, "tbtnMeasureStampDepth").PerformButtonClick();
            await ClickAt(At(135, 100), true);
            Field<ToolStripItem>(view, "btnMeasurePtToPt").PerformClick();
            await ClickAt(At(30, 100));
            await ClickAt(At(190, 100));
            var measures = tire.MeasurePoints.OfType<IUserMeasure>().ToArray();
            Assert.Equal(new[] { typeof(MeasurePointDepth), typeof(MeasureStampDepth), typeof(MeasurePointPt2Pt) }, measures.Select(m => m.GetType()));
            Assert.InRange(((MeasurePointDepth)measures[0]).GetResult().Value, 5.5, 6.5);
            Field<ToolStripItem>(view, "btnAbort").PerformClick();

            // Text that is no number in the stamp diameter box (in the stamp button's drop-down) leaves the diameter as it was.
            var stampButton = Field<ToolStripSplitButton>(view, "tbtnMeasureStampDepth");
            var stampBar = Field<TrackBarMenuItem>(view, "trackStampDiameter");
            var stampBox = Field<ToolStripTextBox>(view, "tstxtStampDiameter");
            stampButton.ShowDropDown();
            var diameter = stampBar.Value;
            stampBox.Text = "abc";
            Mouse(stampBox.TextBox, "OnLostFocus", EventArgs.Empty);
            Assert.Equal(diameter, stampBar.Value);
            stampButton.HideDropDown();
            Field<ToolStripItem>(view, "btnAbort").PerformClick();

            // Erase: a press of the eraser (20 px) on the tread clears the cells under it.
            int Erased() => Enumerable.Range(0, tire.Length).Count(i => tire[i] == Coordinate.InvalidValue);
            var erasedBefore = Erased();
            Field<ToolStripSplitButton>(view, "chkbtnEraser").PerformButtonClick();
            Mouse(mapBox, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, At(100, 150).X, At(100, 150).Y, 0));
            Mouse(mapBox, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, At(100, 150).X, At(100, 150).Y, 0));
            Field<ToolStripItem>(view, "btnAccept").PerformClick();
            Assert.InRange(Erased() - erasedBefore, 200, 800);

            // Screenshot of the view.
            await Modal<Form>(() => Field<ToolStripItem>(view, "tbtnScreenshot").PerformClick(), SaveAs(screenshot));
            Assert.True(new FileInfo(screenshot).Length > 0);

            // Crop to the upper half.
            Field<ToolStripSplitButton>(view, "btnEnableCrop").PerformButtonClick();
            mapBox.SelectionRegion = new Rectangle(0, 0, mapBox.Image.Width, mapBox.Image.Height / 2);
            Field<ToolStripItem>(view, "btnAccept").PerformClick();
            Assert.InRange(tire.Height, 95, 100);
            dlg.Close();
        });
    });

    [Fact]
    public void GalleryCropsBlursUndoesAndRedoesThroughTheTireFinder() => Run(async (form, car) =>
    {
        // The program starts the tire finder by its name; the stand-in lies beside the tests.
        var path = Environment.GetEnvironmentVariable("PATH") ?? "";
        if (!path.Contains(AppDomain.CurrentDomain.BaseDirectory))
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + path);
        var tire = car.Tires[2];
        // A dark tire of 460 px on a light floor, as the tire camera takes it.
        var image = new Bitmap(800, 600);
        using (var graphics = Graphics.FromImage(image))
        {
            graphics.Clear(Color.FromArgb(200, 200, 190));
            graphics.FillEllipse(Brushes.Black, 190, 60, 460, 460);
            graphics.FillEllipse(Brushes.Silver, 330, 200, 180, 180);
        }
        var photo = Controller.Instance.CreateTireScanPhoto(image, "tire");
        TestApp.Gui.AddTirePhoto(tire, photo);

        await Modal<TirePictureGallery>(() => Field<ToolStripItem>(TireBoxOf(form, tire), "btnShowImages").PerformClick(), async gallery =>
        {
            gallery.SelectedTireScanPhoto = photo;
            Field<ToolStripItem>(gallery, "tbtnCropTire").Owner.BeginInvoke((Action)(() => Field<ToolStripItem>(gallery, "tbtnCropTire").PerformClick()));
            await TestApp.WaitUntil(() => photo.Width < 800 && Field<ToolStripItem>(gallery, "tbtnUndo").Enabled, 60000);
            Field<ToolStripItem>(gallery, "tbtnUndo").PerformClick();
            Assert.Equal(800, photo.Width);
            Field<ToolStripItem>(gallery, "tbtnRedo").PerformClick();
            Assert.True(photo.Width < 800);
            var corner = ((Bitmap)photo.Image).GetPixel(2, 2);
            Field<ToolStripItem>(gallery, "tbtnBlurBackground").PerformClick();
            await TestApp.WaitUntil(() => Field<ToolStripItem>(gallery, "tbtnBlurBackground").Enabled == false && !Application.OpenForms.OfType<WaitingForm>().Any(), 60000);
            Assert.True(TirePhotoOptions.GetIsTireAreaBlurred(photo));
            // The tire mark is a service tool: not offered to the user.
            Assert.False(Field<ToolStripItem>(gallery, "tbtnAddTireMark").Visible);
            gallery.Close();
        });
        Assert.Same(photo, tire.Pictures.Single());
        // The tire finder the program started is stopped again.
        ((IDisposable)typeof(Controller).GetField("imageTireFinder", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Controller.Instance)).Dispose();
    });

    [Fact]
    public void WebcamPageSavesTheTireCameraAndLightingNeedsALightingDevice() => Run(async (form, car) =>
    {
        var core = Tirescan.Core.Properties.Settings.Default;
        var (name, resolution) = (core.TireWebcamName, core.TireWebcamResolution);
        try
        {
            // The photo settings (as the main window's tire finding question opens them): the tire webcam is chosen.
            await Modal<SettingsForm>(() => GuiController.Instance.ShowSettingsDlg(ESettingsTabs.TirePhotoSettings), async settings =>
            {
                Assert.Equal("tabPhotoes", Field<TabControl>(settings, "tabControl").SelectedTab.Name);
                // The tab shows the stored crop share (95 %; the default).
                Assert.Equal(95, Field<Tirescan.Forms.UpDownNumericTextBox>(settings, "numCropTireInPhotoPercentage").Value, 3);
                await Modal<WebcamConfigurationPage>(() => Click(Field<Control>(settings, "btnChangeTireCam")), async page =>
                {
                    Assert.Equal(name, page.SelectedCameraName);
                    page.SelectedCameraName = "USB Tire Camera";
                    page.Resolution = new Size(1280, 720);
                    Click(Field<Control>(page, "btnOK"));
                    await Task.Yield();
                });
                // Tire camera lighting (on by default): its settings page needs a lighting device (only the TSC station is
                // one); with no device connected the button says so and no page opens.
                var openLighting = Field<Control>(settings, "btnOpenTCLightingSettings");
                Assert.True(openLighting.Enabled);
                string refused = null;
                await Modal<BigMessageBox>(() => Click(openLighting), async box =>
                {
                    refused = box.Message;
                    box.DialogResult = DialogResult.OK;
                    await Task.Yield();
                });
                Assert.Equal(Tirescan.Gui.Properties.Strings.NoDeviceConnected, refused);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is LightingSettingsDlg);
                Click(Field<Control>(settings, "btnOk"));
            });
            core.Reload();
            Assert.Equal(("USB Tire Camera", new Size(1280, 720)), (core.TireWebcamName, core.TireWebcamResolution));
        }
        finally
        {
            (core.TireWebcamName, core.TireWebcamResolution) = (name, resolution);
            core.Save();
        }
    });

    [Fact]
    public void ParametersAndParametersetsChangeTheRating() => Run(async (form, car) =>
    {
        var tire = car.Tires[3];
        var selected = Controller.Instance.GetSelectedParameterset();
        Assert.True(tire.Rating.DepthRating.RatingLevel.IsOk());
        var bar = (Control)form.ControlBar;
        try
        {
            await Modal<ParametersetDlg>(() => Click(Field<Control>(bar, "btnEditParametersets")), async dlg =>
            {
                var list = Field<ListBox>(dlg, "listParametersets");
                var limits = Field<RatingParameterCtl>(dlg, "ratingParameterCtl");
                void Limits(decimal marginal, decimal critical)
                {
                    Field<NumericUpDown>(limits, "numMarginal").Value = marginal;
                    Field<NumericUpDown>(limits, "numCritical").Value = critical;
                }
                // Add a winter set with its limits.
                await Modal<AddParametersetDlg>(() => Field<ToolStripItem>(dlg, "tbtnAdd").PerformClick(), async add =>
                {
                    add.ParametersetName = "Winter 15";
                    add.ButtonOk.PerformClick();
                    await Task.Yield();
                });
                Limits(6, 5);
                Field<CheckBox>(dlg, "checkSeasonWinter").Checked = true;
                Click(Field<Control>(dlg, "btnOK"));
                var winter = Controller.Instance.GetParameterset("Winter 15");
                Assert.Equal((6f, 5f), (winter.MarginalDepth, winter.CriticalDepth));
                Assert.Equal(new[] { ETireSeasons.Winter }, winter.Seasons);

                // A marginal depth below the critical one is refused (the warning answered "Cancel").
                Limits(2, 3);
                await Modal<BigMessageBox>(() => Click(Field<Control>(dlg, "btnOK")), Answer(DialogResult.Yes));
                Assert.Equal(6f, Controller.Instance.GetParameterset("Winter 15").MarginalDepth);
                Click(Field<Control>(dlg, "btnCancel"));

                // The set the project uses: a critical depth above the tire's 6 mm rates it critical.
                list.SelectedItem = Controller.Instance.GetAllParametersets().Single(p => p.Name == selected.Name);
                Limits(8, 7);
                Click(Field<Control>(dlg, "btnOK"));
                Assert.False(tire.Rating.DepthRating.RatingLevel.IsOk());

                // Delete the added set, then reset the sets to the defaults.
                list.SelectedItem = Controller.Instance.GetAllParametersets().Single(p => p.Name == "Winter 15");
                await Modal<BigMessageBox>(() => Field<ToolStripItem>(dlg, "tbtnRemove").PerformClick(), Answer(DialogResult.OK));
                Assert.DoesNotContain(Controller.Instance.GetAllParametersets(), p => p.Name == "Winter 15");
                await Modal<BigMessageBox>(() => Field<ToolStripItem>(dlg, "cbtnResetDefaultParametersets").PerformClick(), Answer(DialogResult.Yes));
                Assert.Equal(selected.CriticalDepth, Controller.Instance.GetParameterset(selected.Name).CriticalDepth);
                dlg.Close();
            });

            // The project's own parameters: a critical depth of 2 mm rates the tire ok again.
            await Modal<ParameterDlg>(() => Click(Field<Control>(TestApp.All(form).OfType<VehiclePage>().Single(), "btnParameter")), async dlg =>
            {
                var limits = Field<RatingParameterCtl>(dlg, "ratingParameterCtl");
                Field<NumericUpDown>(limits, "numMarginal").Value = 3;
                Field<NumericUpDown>(limits, "numCritical").Value = 2;
                dlg.ButtonOk.PerformClick();
                await Task.Yield();
            });
            Assert.Equal(2f, ((TireMapProject)Controller.Instance.Project).RatingParams.CriticalDepth);
            Assert.True(tire.Rating.DepthRating.RatingLevel.IsOk());
        }
        finally
        {
            Controller.Instance.ResetParametersetsToDefault();
        }
    });

    /// <summary>
    /// Runs the job in the main window on a new car project whose four tires are measured (6 mm grooves) and rated.
    /// </summary>
    private void Run(Func<MainForm, PkwProject4W, Task> job) => TestApp.RunMainWindow(async form =>
    {
        Directory.CreateDirectory(dir);
        // The start's waiting forms (e.g. waiting for a linked device) are gone before a job begins.
        await TestApp.WaitUntil(() => !Application.OpenForms.OfType<WaitingForm>().Any(), 30000);
        var car = TestData.CreateMeasuredCar(6);
        Controller.Instance.RateCompleteVehicle(car, false, true);
        TestApp.Gui.NewProject(car);
        await TestApp.WaitUntil(() => TestApp.All(form).OfType<TireBox>().Count(b => b.Tire != null) == 4);
        await job(form, car);
    });

    private static TireBox TireBoxOf(MainForm form, TireMap tire) => TestApp.All(form).OfType<TireBox>().Single(b => b.Tire == tire);

    /// <summary>
    /// Opens a modal dialog with <paramref name="open"/> (it returns when the dialog closes) and runs
    /// <paramref name="steps"/> on the first new visible <typeparamref name="T"/> once shown; their failure fails the test.
    /// </summary>
    private static async Task Modal<T>(Action open, Func<T, Task> steps) where T : Form
    {
        var before = Application.OpenForms.Cast<Form>().ToArray();
        Exception failure = null;
        var handled = false;
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += async (s, e) =>
        {
            var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !before.Contains(f) && f is not WaitingForm);
            // An error message instead of the dialog fails the test (and is closed).
            if (!handled && Application.OpenForms.OfType<BigMessageBox>().FirstOrDefault(f => f.Visible && !before.Contains(f) && f != dialog) is { } error)
            {
                failure ??= new Exception(error.Message);
                error.Close();
            }
            if (dialog == null || handled)
                return;
            handled = true;
            try
            {
                await steps(dialog);
            }
            catch (Exception ex)
            {
                failure = ex;
                dialog.Close();
            }
        };
        timer.Start();
        await Task.Yield();
        open();
        timer.Stop();
        if (failure != null)
            throw new Exception("Dialog steps failed: " + failure.Message, failure);
        Assert.True(handled, typeof(T).Name + " was not shown.");
    }

    private static Func<BigMessageBox, Task> Answer(DialogResult result) => box =>
    {
        box.DialogResult = result;
        return Task.CompletedTask;
    };

    /// <summary>Types the path into Mono's save file dialog and presses its Save button.</summary>
    private static Func<Form, Task> SaveAs(string path) => async form =>
    {
        var dialog = Field<CommonDialog>(form, "owner");
        Assert.IsAssignableFrom<FileDialog>(dialog);
        await Task.Delay(1000);
        Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
        Field<Button>(dialog, "openSaveButton").PerformClick();
    };
}
