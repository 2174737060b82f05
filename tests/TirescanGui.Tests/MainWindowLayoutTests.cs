using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui;
using TirescanCore.Tests;
using static TirescanGui.Tests.TestApp;

namespace TirescanGui.Tests;

/// <summary>
/// The main window: the screens of a new car project as the .resx files lay them out (the program's window,
/// 1560x940 when no window manager maximizes it); the tire boxes of a truck and of a car and their rows after a
/// new project in English and German, and the TSC station's tire box; the mouse wheel over the window, and the
/// tire columns of a truck longer than the window; the tire box header with the segments tab in German.
/// </summary>
public class MainWindowLayoutTests
{
    [Fact]
    public void TireBoxesOfANewCarStandInTheWindowBesideTheDetailsPanel() => Run((form, page) =>
    {
        var client = form.RectangleToScreen(form.ClientRectangle);
        var details = OnScreen(Field<Control>(page, "dropShadowPanel3"));
        Assert.True(client.Contains(details), $"Details panel {details} outside the window {client}.");
        var boxes = All(form).OfType<TireBox>().Where(b => b.Tire != null).ToArray();
        Assert.Equal(4, boxes.Length);
        foreach (var box in boxes)
        {
            var bounds = OnScreen(box);
            Assert.True(box.Visible && client.Contains(bounds), $"Tire box {box.Tire.GetLocation()} at {bounds} outside the window {client}.");
            Assert.False(bounds.IntersectsWith(details), $"Tire box {box.Tire.GetLocation()} at {bounds} overlaps the details panel {details}.");
            // The tread map, where a measured depth is drawn, has room in the box.
            var map = OnScreen(Field<Control>(box, "mapBox"));
            Assert.True(bounds.Contains(map) && map.Width >= 200 && map.Height >= 100, $"Tread map {map} of the tire box {bounds}.");
        }
    });

    [Fact]
    public void DetailsLabelsStandBesideTheirFieldsAndTheRatingButtonsInOneRow() => Run((form, page) =>
    {
        var details = OnScreen(Field<Control>(page, "dropShadowPanel3"));
        foreach (var (label, field) in new[] { ("lblId", "txtId"), ("lblTimestamp", "dtCreateDate"), ("lblLicensePlate", "txtLicensePlate"),
            ("lblVehicleManufacturer", "txtVehicleManufacturer"), ("lblVehicleModel", "txtVehicleModel"), ("lblVin", "txtVin"),
            ("lblMileage", "numMileage"), ("lblComment", "txtComment") })
        {
            var l = OnScreen(Field<Control>(page, label));
            var f = OnScreen(Field<Control>(page, field));
            var middle = l.Top + l.Height / 2;
            Assert.True(middle > f.Top && middle < f.Bottom && l.Right <= f.Left, $"{label} {l} is not beside {field} {f}.");
            Assert.True(details.Contains(l) && details.Contains(f), $"{label} {l} or {field} {f} outside the details panel {details}.");
        }
        // The rating header: its title and the three buttons side by side in one row, none a bar across the panel.
        var row = new[] { "lblRating", "btnOpenPdf", "btnParameter", "btnExtendedRatingMenu" }.Select(n => OnScreen(Field<Control>(page, n))).ToArray();
        foreach (var r in row)
            Assert.True(r.Top == row[0].Top && r.Width < details.Width / 2 && details.Contains(r), $"Rating header item {r} in the details panel {details}.");
        Assert.Equal(row.Length, row.Select(r => r.Left).Distinct().Count());
        Assert.DoesNotContain(row, a => row.Any(b => a != b && a.IntersectsWith(b)));
    });

    [Fact]
    public void TireBoxHeadersShowEachTabButtonWholeInEnglishAndGerman() => RunMainWindow(async form =>
    {
        foreach (var language in new[] { "en", "de" })
        {
            foreach (var box in await NewProject(form, new PkwProject4W(), language, 4))
            {
                // With the segments tab as service mode or the analysis module shows it (neither is had here).
                Field<Control>(box, "checkTabTireSegments").Visible = true;
                var header = Field<Control>(box, "tableHeader");
                var shown = header.Controls.Cast<Control>().Where(c => c.Visible).ToArray();
                Assert.Contains(shown, c => c.Text == (language == "de" ? "Segmente" : "Segments"));
                foreach (var c in shown)
                {
                    Assert.True(header.ClientRectangle.Contains(c.Bounds) && (c is not CheckBox || c.Width >= c.PreferredSize.Width),
                        $"{c.Name} {c.Bounds} (preferred {c.PreferredSize}) in the header {header.ClientRectangle} of {box.Tire.GetLocation()} ({language}).");
                    var other = shown.FirstOrDefault(o => o != c && o.Bounds.IntersectsWith(c.Bounds));
                    Assert.True(other == null, $"{c.Name} \"{c.Text}\" {c.Bounds} overlaps {other?.Name} \"{other?.Text}\" {other?.Bounds} in {box.Tire.GetLocation()} ({language}).");
                }
            }
        }
    });

    [Fact]
    public void CarDiagramWithItsTiresStandsInTheCentreColumn() => Run((form, page) =>
    {
        var view = All(page).OfType<VehicleView>().Single();
        var diagram = Field<Control>(view, "vehicleLayoutControl");
        var bounds = OnScreen(diagram);
        var centre = OnScreen(Field<Control>(view, "tableVehicleOverview"));
        // The car's two axles with their tires take 146 px of the drawing.
        Assert.True(diagram.Visible && bounds.Height >= 146 && centre.Contains(bounds), $"Car diagram {bounds} in the centre column {centre}.");
    });

    [Fact]
    public void ManufacturerDropDownShowsItsMatchesWholeToPick() => Run(async (form, page) =>
    {
        var box = All(form).OfType<TireBox>().First(b => b.Tire != null);
        box.SetTabPage(TireBox.ETireBoxTab.TabInfo);
        var manufacturer = Field<Tirescan.Forms.AutocompleteTextBox>(All(box).OfType<TireInfoControl>().Single(), "txtManufacturer");
        // Typed through the X server as a user does: the list opens at "C" and the "o" still reaches the box.
        await Xdotool("windowfocus", "--sync", form.Handle.ToString());
        manufacturer.Focus();
        manufacturer.AutocompleteList = new[] { "Continental", "Contour", "Rolling" };
        await Xdotool("type", "--delay", "100", "Co");
        await Task.Delay(300);
        Assert.Equal("Co", manufacturer.Text);
        // The list of the matches fills the drop-down, each match as wide as its text.
        var (dropDown, list) = (Field<ToolStripDropDown>(manufacturer, "dropDown"), Field<ListBox>(manufacturer, "listBox"));
        Assert.True(manufacturer.IsDropDownOpen && dropDown.ClientRectangle.Contains(list.Bounds), $"List {list.Bounds} in the drop-down {dropDown.ClientRectangle}.");
        Assert.Equal(new[] { "Continental", "Contour" }, list.Items.Cast<string>());
        Assert.True(list.ClientSize.Width >= TextRenderer.MeasureText("Continental", list.Font).Width, $"List {list.ClientSize} for 'Continental'.");
        // Picked with the arrow keys and Enter, and with a click.
        await Xdotool("key", "--delay", "100", "Down", "Down", "Up", "Return");
        await Task.Delay(300);
        Assert.Equal(("Continental", false), (manufacturer.Text, manufacturer.IsDropDownOpen));
        manufacturer.SelectAll();
        await Xdotool("type", "--delay", "100", "Co");
        var second = list.RectangleToScreen(list.GetItemRectangle(1));
        await Xdotool("mousemove", "--sync", (second.X + 5).ToString(), (second.Y + second.Height / 2).ToString(), "click", "1");
        await Task.Delay(300);
        Assert.Equal("Contour", manufacturer.Text);
    });

    [Fact]
    public void TireBoxesOfANewTruckStandWholeInTheirColumns() => RunMainWindow(async form =>
    {
        var layout = new TireLayout();
        layout.AddAxles(new[] { new Axle(1, EAxleTireType.Single, EAxleSides.Both, EVehicleSegment.Vehicle), new Axle(2, EAxleTireType.Dual, EAxleSides.Both, EVehicleSegment.Trailer) });
        foreach (var language in new[] { "en", "de" })
        {
            var boxes = await NewProject(form, new LkwProject(layout), language, 6);
            var view = All(form).OfType<VehicleView>().Single();
            foreach (var box in boxes)
            {
                var column = OnScreen(Field<Control>(view, box.Tire.GetLocation().AxlePos == ESide.Left ? "tableTiresLeft" : "tableTiresRight"));
                var bounds = OnScreen(box);
                Assert.True(column.Contains(bounds), $"Tire box {box.Tire.GetLocation()} at {bounds} outside its column {column} ({language}).");
                // Its tab buttons and its wear row.
                foreach (var part in new[] { "checkTabRatings", "checkTabTireInfo", "checkTabTread", "panelWear" }.Select(n => Field<Control>(box, n)))
                    Assert.True(bounds.Contains(OnScreen(part)), $"{part.Name} {OnScreen(part)} outside the tire box {box.Tire.GetLocation()} at {bounds} ({language}).");
            }
            AssertRowsWhole(boxes, language);
        }
    });

    [Fact]
    public void TireBoxRowsShowEachControlWholeAfterANewProjectInEnglishAndGerman() => RunMainWindow(async form =>
    {
        foreach (var language in new[] { "en", "de" })
        {
            var boxes = await NewProject(form, new PkwProject4W(), language, 4);
            Assert.Equal(language == "de" ? "Abnutzung" : "Wear", Field<Control>(boxes[0], "label4").Text);
            AssertRowsWhole(boxes, language);
        }
    });

    [Fact]
    public void TscTireBoxShowsTheWholeTreadImageAboveItsRatingBar() => RunMainWindow(async form =>
    {
        // The station measures into a custom project, whose view shows each tire in a detailed tire box.
        var project = new CustomTireProject();
        var tire = project.AddTire();
        TestData.FillTire(tire, 8);
        tire.InnerOuterPosition = EInnerOuterPos.Inner;
        Controller.Instance.RateCompleteVehicle(project, false, true);
        Gui.NewProject(project);
        PictureBox picture = null;
        await WaitUntil(() => (picture = All(form).OfType<DetailedTireBox>().Where(b => b.Tire == tire).Select(b => Field<PictureBox>(b, "pbMeasurement")).FirstOrDefault())?.Image != null);
        // The tread image with its depth values as the picture box draws it: fitted into the box, else at its own size.
        var shown = picture.SizeMode == PictureBoxSizeMode.Zoom ? picture.ClientRectangle : new Rectangle(Point.Empty, picture.Image.Size);
        Assert.True(picture.ClientRectangle.Contains(shown), $"Tread image {shown} cut by its box {picture.ClientRectangle}, below it the rating bar.");
    });

    [Fact]
    public void WheelOverTheWindowKeepsTheProgramOpen() => Run(async (form, page) =>
    {
        // One turn over the car drawing: each wheel message asks whether a dialog is open.
        await Wheel(Field<Control>(All(form).OfType<VehicleView>().Single(), "tableVehicleOverview"), "5");
        Assert.True(form.Visible && Application.OpenForms.Count == 1, string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.Text)));
    });

    [Fact]
    public void TireColumnsOfAFiveAxleTruckScrollLevelAndShowTheTireClickedInTheDrawing() => RunMainWindow(async form =>
    {
        var layout = new TireLayout();
        layout.AddAxles(new[] { 1, 2 }.Select(n => new Axle(n, EAxleTireType.Single, EAxleSides.Both, EVehicleSegment.Vehicle))
            .Concat(new[] { 3, 4, 5 }.Select(n => new Axle(n, EAxleTireType.Dual, EAxleSides.Both, EVehicleSegment.Trailer))).ToArray());
        var boxes = await NewProject(form, new LkwProject(layout), "en", 16);
        var view = All(form).OfType<VehicleView>().Single();
        var (left, right) = (Field<ScrollableControl>(view, "tableTiresLeft"), Field<ScrollableControl>(view, "tableTiresRight"));
        Assert.True(left.VerticalScroll.Visible && right.VerticalScroll.Visible, "The tire columns show no scroll bar.");
        // The wheel over the left column scrolls both columns level.
        await Wheel(left, "5", 3);
        Assert.True(left.AutoScrollPosition.Y < 0 && right.AutoScrollPosition.Y == left.AutoScrollPosition.Y, $"Scrolled to {left.AutoScrollPosition.Y} and {right.AutoScrollPosition.Y}.");
        // A click on the last axle's right outer tire in the drawing brings its box into view.
        var diagram = Field<VehicleLayoutCtl>(view, "vehicleLayoutControl");
        var tire = diagram.VehicleLayoutRenderer.GetRenderingElements().OfType<TireRenderingElement>().Last();
        var at = diagram.PointToScreen(Field<Point>(diagram, "<vehicleLayoutLocation>k__BackingField") + new Size(tire.Area.Left + tire.Area.Width / 2, tire.Area.Top + tire.Area.Height / 2));
        await Xdotool("mousemove", at.X.ToString(), at.Y.ToString(), "click", "1");
        var box = boxes.Single(b => b.Tire.GetLocation() == tire.ClickObject);
        var column = OnScreen(right);
        await WaitUntil(() => Controller.Instance.SelectedMap == box.Tire && column.Contains(OnScreen(box)) && left.AutoScrollPosition == right.AutoScrollPosition, 5000);
    });

    /// <summary>Turns the wheel (xdotool button 4 up, 5 down) with the mouse over the control, through the X server as a user does.</summary>
    private static async Task Wheel(Control over, string button, int turns = 1)
    {
        var centre = OnScreen(over);
        await Xdotool("mousemove", (centre.Left + centre.Width / 2).ToString(), (centre.Top + centre.Height / 2).ToString(), "click", "--repeat", turns.ToString(), button);
        await Task.Delay(500);
    }

    private static Rectangle OnScreen(Control control) => control.RectangleToScreen(control.ClientRectangle);

    /// <summary>
    /// A new project whose boxes (the window's first one is the start's) and their Info tab take the texts of the UI culture, as
    /// after a restart in that language; its tire boxes once laid out on the Info tab.
    /// </summary>
    private static async Task<TireBox[]> NewProject(MainForm form, IMapProject project, string language, int count)
    {
        var culture = Thread.CurrentThread.CurrentUICulture;
        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);
        Gui.NewProject(project);
        var boxes = All(form).OfType<TireBox>().Where(b => b.Tire != null).ToArray();
        foreach (var box in boxes)
            box.SetTabPage(TireBox.ETireBoxTab.TabInfo);
        Thread.CurrentThread.CurrentUICulture = culture;
        Assert.Equal(count, boxes.Length);
        await WaitUntil(() => boxes.All(b => b.IsHandleCreated));
        await Task.Delay(500);
        return boxes;
    }

    /// <summary>Checks that the boxes' rows show each control whole.</summary>
    private static void AssertRowsWhole(TireBox[] boxes, string language)
    {
        foreach (var box in boxes)
        {
            // The wear buttons and the TPMS row are one line each: a control wrapped below it is hidden.
            foreach (var row in new[] { "panelWearButtons", "panelRdksButtons" }.Select(n => Field<Control>(box, n)))
                foreach (Control c in row.Controls)
                    Assert.True(c.Top < row.ClientSize.Height / 2 && c.Right <= row.ClientSize.Width, $"{c.Name} \"{c.Text}\" {c.Bounds} not in its row {row.ClientSize} of {box.Tire.GetLocation()} ({language}).");
            // The Info tab's buttons show their whole text.
            foreach (var button in Field<Control>(All(box).OfType<TireInfoControl>().Single(), "tableToolbarBottom").Controls.OfType<Button>())
                Assert.True(TextRenderer.MeasureText(button.Text, button.Font).Width <= button.Width, $"\"{button.Text}\" cut in {button.Bounds} of {box.Tire.GetLocation()} ({language}).");
        }
    }

    /// <summary>Runs the check on a new project (a car unless given) in the main window, once the page is laid out.</summary>
    private static void Run(Action<MainForm, VehiclePage> check, IMapProject project = null, int boxes = 4) => Run((form, page) => { check(form, page); return Task.CompletedTask; }, project, boxes);

    private static void Run(Func<MainForm, VehiclePage, Task> check, IMapProject project = null, int boxes = 4) => RunMainWindow(async form =>
    {
        if (project == null)
            Gui.NewProject(typeof(PkwProject4W));
        else
            Gui.NewProject(project);
        await WaitUntil(() => All(form).OfType<TireBox>().Count(b => b.Tire != null && b.IsHandleCreated) == boxes);
        await Task.Delay(500);
        await check(form, All(form).OfType<VehiclePage>().Single());
    });
}
