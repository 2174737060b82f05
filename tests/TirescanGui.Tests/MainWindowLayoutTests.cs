using Tirescan.Data;
using Tirescan.Gui;
using static TirescanGui.Tests.TestApp;

namespace TirescanGui.Tests;

/// <summary>
/// Issue 26, main window: the screens of a new car project as the .resx files lay them out (the program's window,
/// 1560x940 when no window manager maximizes it).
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
    public void TireBoxHeadersShowEachTabButtonWhole() => Run((form, page) =>
    {
        foreach (var box in All(form).OfType<TireBox>().Where(b => b.Tire != null))
        {
            var header = Field<Control>(box, "tableHeader");
            var shown = header.Controls.Cast<Control>().Where(c => c.Visible).ToArray();
            foreach (var c in shown)
            {
                Assert.True(header.ClientRectangle.Contains(c.Bounds) && (c is not CheckBox || c.Width >= c.PreferredSize.Width),
                    $"{c.Name} {c.Bounds} (preferred {c.PreferredSize}) in the header {header.ClientRectangle} of {box.Tire.GetLocation()}.");
                var other = shown.FirstOrDefault(o => o != c && o.Bounds.IntersectsWith(c.Bounds));
                Assert.True(other == null, $"{c.Name} {c.Bounds} overlaps {other?.Name} {other?.Bounds} in {box.Tire.GetLocation()}.");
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
    public void ManufacturerDropDownShowsItsMatchesWholeToPick() => Run((form, page) =>
    {
        var box = All(form).OfType<TireBox>().First(b => b.Tire != null);
        box.SetTabPage(TireBox.ETireBoxTab.TabInfo);
        var manufacturer = Field<Tirescan.Forms.AutocompleteTextBox>(All(box).OfType<TireInfoControl>().Single(), "txtManufacturer");
        manufacturer.Focus();
        manufacturer.AutocompleteList = new[] { "Continental", "Contour", "Rolling" };
        manufacturer.Text = "Co";
        // The list of the matches fills the drop-down, each match as wide as its text.
        var (dropDown, list) = (Field<ToolStripDropDown>(manufacturer, "dropDown"), Field<ListBox>(manufacturer, "listBox"));
        Assert.True(manufacturer.IsDropDownOpen && dropDown.ClientRectangle.Contains(list.Bounds), $"List {list.Bounds} in the drop-down {dropDown.ClientRectangle}.");
        Assert.Equal(new[] { "Continental", "Contour" }, list.Items.Cast<string>());
        Assert.True(list.ClientSize.Width >= TextRenderer.MeasureText("Continental", list.Font).Width, $"List {list.ClientSize} for 'Continental'.");
        // Picked with the arrow key and a click.
        Mouse(manufacturer, "OnKeyDown", new KeyEventArgs(Keys.Down));
        Mouse(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
        Assert.Equal("Continental", manufacturer.Text);
    });

    private static Rectangle OnScreen(Control control) => control.RectangleToScreen(control.ClientRectangle);

    /// <summary>Runs the check on a new car project in the main window, once the page is laid out.</summary>
    private static void Run(Action<MainForm, VehiclePage> check) => RunMainWindow(async form =>
    {
        Gui.NewProject(typeof(PkwProject4W));
        await WaitUntil(() => All(form).OfType<TireBox>().Count(b => b.Tire != null && b.IsHandleCreated) == 4);
        await Task.Delay(500);
        check(form, All(form).OfType<VehiclePage>().Single());
    });
}
