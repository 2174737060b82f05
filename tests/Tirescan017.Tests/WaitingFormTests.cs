using System.IO;
using Tirescan.Forms;

namespace Tirescan017.Tests;

public class WaitingFormTests
{
    [Fact]
    public async Task RunsTheActionOffTheUiThreadWhileShowingTheText()
    {
        int uiThread = Environment.CurrentManagedThreadId, actionThread = uiThread;
        string? shownText = null;
        using var timer = Ui.WhenOpen<WaitingForm>(form => shownText = Ui.Find<Label>(form, "lblText").Text);

        await WaitingForm.StartShowDialog("Exporting...", () =>
        {
            actionThread = Environment.CurrentManagedThreadId;
            System.Threading.Thread.Sleep(600);
        }, null);

        Assert.NotEqual(uiThread, actionThread);
        Assert.Equal("Exporting...", shownText);
    }

    [Fact]
    public async Task AbortButtonCancelsTheRunningTask()
    {
        var token = new StatusToken("Searching...") { CanBeCanceled = true };
        bool sawCancellation = false;
        using var timer = Ui.WhenOpen<WaitingForm>(form =>
        {
            var abort = Ui.Find<Button>(form, "btnAbort");
            Assert.True(abort.Visible);
            abort.PerformClick();
        });

        await WaitingForm.StartShowDialog(token, () =>
        {
            // Loops until the user aborts (bounded to 20 s).
            sawCancellation = token.CancellationToken.WaitHandle.WaitOne(20000);
        }, null);

        Assert.True(token.IsCancellationRequested);
        Assert.True(sawCancellation);
    }

    [Fact]
    public async Task ActionStartedWhileAnAbortIsPendingStillRuns()
    {
        var token = new StatusToken("Searching...") { CanBeCanceled = true };
        using var aborted = new System.Threading.ManualResetEventSlim();
        Task? saving = null;
        bool saved = false;
        using var timer = Ui.WhenOpen<WaitingForm>(form =>
        {
            Ui.Find<Button>(form, "btnAbort").PerformClick();
            saving = WaitingForm.StartShowDialog("Saving...", () => saved = true, null);
            aborted.Set();
        });

        await WaitingForm.StartShowDialog(token, () => aborted.Wait(20000), null);

        Assert.Same(saving, await Task.WhenAny(saving!, Task.Delay(5000)));
        Assert.True(saved);
    }

    [Fact]
    public async Task ActionErrorIsRethrownToTheCaller()
    {
        var error = await Assert.ThrowsAsync<IOException>(() =>
            WaitingForm.StartShowDialog("Saving...", () => throw new IOException("Share not reachable"), null));
        Assert.Equal("Share not reachable", error.Message);
    }
}
