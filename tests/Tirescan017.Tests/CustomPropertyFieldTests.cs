using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui;

namespace Tirescan017.Tests;

public class CustomPropertyFieldTests
{
    [Fact]
    public void DropDownFieldIsDefinedWithItsListEntries()
    {
        using var dlg = new CustomPropertyFieldDlg();
        var result = Ui.ShowDialog(dlg, form =>
        {
            dlg.CustomFieldName = "  Season ";
            Ui.Find<ComboBox>(form, "cboType").SelectedValue = typeof(CustomDropDownProperty);
            var newItem = Ui.Find<AutocompleteTextBox>(form, "txtNewItem");
            foreach (var entry in new[] { "Summer", "Winter" })
            {
                newItem.Text = entry;
                Ui.Find<Button>(form, "btnAddText").PerformClick();
            }
            Assert.Equal(2, Ui.All(form).OfType<RemoveableItem>().Count(i => i.Visible));
            dlg.ButtonOk.PerformClick();
        });

        Assert.Equal(DialogResult.OK, result);
        var property = Assert.IsType<CustomDropDownProperty>(dlg.CreateEmptyCustomProperty());
        Assert.Equal("Season", property.Name);
        Assert.Equal(new[] { "Summer", "Winter" }, property.DropDownList);
    }

    [Fact]
    public void MissingNameOrListKeepsTheDialogOpen()
    {
        var messages = new List<string>();
        FormMessageHandler.MessageCallback = (owner, e) => { messages.Add(e.Message); return DialogResult.OK; };
        try
        {
            using var dlg = new CustomPropertyFieldDlg();
            var result = Ui.ShowDialog(dlg, form =>
            {
                dlg.ButtonOk.PerformClick();
                dlg.CustomFieldName = "Season";
                Ui.Find<ComboBox>(form, "cboType").SelectedValue = typeof(CustomDropDownProperty);
                dlg.ButtonOk.PerformClick();
                Assert.Equal(DialogResult.None, form.DialogResult);
                dlg.ButtonCancel.PerformClick();
            });

            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(new[] { "\"Name\" must not be empty.", "The list must not be empty." }, messages);
        }
        finally
        {
            FormMessageHandler.MessageCallback = null;
        }
    }

    [Fact]
    public void DropDownFieldControlTakesOnlyListEntries()
    {
        var property = new CustomDropDownProperty("Season", "Summer") { DropDownList = new[] { "Summer", "Winter" }, OnlyAllowListElements = true };
        using var field = new CustomDropDownPropertyFieldCtl { CustomProperty = property };
        var input = Ui.All(field).OfType<AutocompleteTextBox>().Single();
        Assert.Equal("Summer", input.Text);

        input.Text = "Winter";
        Assert.Equal("Winter", property.StringValue);
        input.Text = "Spring";
        Assert.Equal("Winter", property.StringValue);

        // A value set on the property shows in the field.
        property.StringValue = "Summer";
        Assert.Equal("Summer", input.Text);
    }
}
