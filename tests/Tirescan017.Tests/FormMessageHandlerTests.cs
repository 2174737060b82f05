using Tirescan.Forms;

namespace Tirescan017.Tests;

public class FormMessageHandlerTests
{
    [Fact]
    public void MessageGoesThroughTheReplacedCallbackBetweenTheEvents()
    {
        var calls = new List<string>();
        MessageReceivingEventHandler receiving = e => calls.Add("receiving " + e.EventArgs.Message);
        MessageReceivedEventHandler received = e => calls.Add("received " + e.DialogResult);
        FormMessageHandler.MessageReceiving += receiving;
        FormMessageHandler.MessageReceived += received;
        FormMessageHandler.MessageCallback = (owner, e) =>
        {
            calls.Add($"callback {e.Title} {e.Buttons} {e.ButtonTexts?.YesText}");
            return DialogResult.No;
        };
        try
        {
            var result = FormMessageHandler.ShowMessageBox("Save?", "Project", MessageBoxButtons.YesNo, MessageBoxIcon.Question, ButtonTexts.FromYesNo("Keep", "Discard"));

            Assert.Equal(DialogResult.No, result);
            Assert.Equal(new[] { "receiving Save?", "callback Project YesNo Keep", "received No" }, calls);
        }
        finally
        {
            FormMessageHandler.MessageCallback = null;
            FormMessageHandler.MessageReceiving -= receiving;
            FormMessageHandler.MessageReceived -= received;
        }
    }

    [Fact]
    public void ErrorCarriesTheExceptionToTheErrorCallbackAndEvent()
    {
        var error = new InvalidOperationException("Disk full");
        Exception? seenByEvent = null;
        ErrorMessageEventArgs? seenByCallback = null;
        ErrorMessageReceivedEventHandler received = e => seenByEvent = e.Error;
        FormMessageHandler.ErrorReceived += received;
        FormMessageHandler.ErrorCallback = (owner, e) => { seenByCallback = e; return DialogResult.OK; };
        try
        {
            Assert.Equal(DialogResult.OK, FormMessageHandler.HandleError(error, "Export"));
            Assert.Same(error, seenByCallback!.Exception);
            Assert.Equal("Disk full", seenByCallback.Message);
            Assert.Equal(MessageBoxIcon.Error, seenByCallback.Icon);
            Assert.Same(error, seenByEvent);
        }
        finally
        {
            FormMessageHandler.ErrorCallback = null;
            FormMessageHandler.ErrorReceived -= received;
        }
    }

    [Fact]
    public void WithoutCallbackTheBigMessageBoxAsksTheUser()
    {
        string[]? shownButtons = null;
        using var timer = Ui.WhenOpen<BigMessageBox>(box =>
        {
            var buttons = Ui.All(box).OfType<Button>().Where(b => b.Visible).ToList();
            shownButtons = buttons.Select(b => b.Text).OrderBy(t => t).ToArray();
            buttons.First(b => b.Text == "Discard").PerformClick();
        });

        var result = FormMessageHandler.ShowMessageBox("Save the changes?", "Project", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, ButtonTexts.FromYesNo("Keep", "Discard"));

        Assert.Equal(DialogResult.No, result);
        Assert.Equal(new[] { "Cancel", "Discard", "Keep" }, shownButtons);
    }

    [Fact]
    public void BigMessageBoxShowsTheWholeMessageAboveItsButtonsAtTheBottomRight()
    {
        var message = string.Join(" ", Enumerable.Repeat("The export folder could not be reached.", 9));
        var problems = new List<string> { "no message box" };
        using var timer = Ui.WhenOpen<BigMessageBox>(box =>
        {
            problems.Clear();
            Rectangle InBox(Control c) => box.RectangleToClient(c.Parent.RectangleToScreen(c.Bounds));
            var label = Ui.Find<Label>(box, "lblMessage");
            var needed = TextRenderer.MeasureText(message, label.Font, new Size(label.ClientSize.Width - label.Padding.Horizontal, 0), TextFormatFlags.WordBreak);
            if (needed.Height > label.ClientSize.Height) problems.Add($"message needs {needed.Height} px, has {label.ClientSize.Height}");
            var buttons = Ui.All(box).OfType<Button>().Where(b => b.Visible).Select(InBox).ToList();
            if (buttons.Any(b => !box.ClientRectangle.Contains(b) || b.Top < InBox(label).Bottom)) problems.Add("a button outside the box or over the message");
            if (box.ClientSize.Width - buttons.Max(b => b.Right) > 20 || box.ClientSize.Height - buttons.Max(b => b.Bottom) > 20) problems.Add("buttons not at the bottom right");
            Ui.All(box).OfType<Button>().First(b => b.Visible && b.DialogResult == DialogResult.Cancel).PerformClick();
        });

        Assert.Equal(DialogResult.Cancel, FormMessageHandler.ShowMessageBox(message, "Export", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Error));
        Assert.Empty(problems);
    }
}
