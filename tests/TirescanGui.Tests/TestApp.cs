using Tirescan.Gui;

// WinForms tests share one application (GuiController and Controller are singletons): no parallel runs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TirescanGui.Tests;

/// <summary>
/// Starts the program as Program.PrepareTireScanApp does, behind its licence check (no licence is
/// made: the tests begin after the gate), and runs UI steps on an STA thread with a message loop.
/// </summary>
internal static class TestApp
{
    private static readonly object sync = new();
    // The program initialises once per process (its licence setup may be made only once); closing
    // the main window resets GuiController.IsInitialised, so the tests keep their own flag.
    private static bool initialised;

    public static GuiController Gui => GuiController.Instance;

    public static void Start()
    {
        lock (sync)
        {
            if (initialised)
                return;
            // The program's folder is that of its exe (the entry assembly when it runs); the test
            // host has none, so it is pointed at TirescanGui.exe beside the tests.
            typeof(LANNELIO.ApplicationPaths).GetField("exePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, typeof(Program).Assembly.Location);
            Program.PrepareApp();
            GuiController.UpdateLanguage();
            GuiController.CreateInstance();
            GuiController.Instance.Init();
            initialised = true;
        }
    }

    /// <summary>
    /// Opens the main window as Program.Main does and runs <paramref name="steps"/> on the UI thread
    /// once it is shown; the program is closed afterwards (unsaved changes discarded). Exceptions of the steps fail the test.
    /// </summary>
    public static void RunMainWindow(Func<MainForm, Task> steps, int timeoutMs = 60000)
    {
        Exception failure = null;
        var thread = new Thread(() =>
        {
            try
            {
                Start();
                var form = new MainForm(Array.Empty<string>());
                Gui.MainForm = form;
                form.Shown += async (s, e) =>
                {
                    try
                    {
                        await steps(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    finally
                    {
                        // Closed as the program closes itself; the question whether to save the
                        // project is answered with No, as a user discarding it would.
                        var answerNo = new System.Windows.Forms.Timer { Interval = 100 };
                        answerNo.Tick += (_, _) =>
                        {
                            foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && f.Modal).ToArray())
                                dialog.DialogResult = DialogResult.No;
                        };
                        answerNo.Start();
                        GuiController.CloseApplication(true);
                        answerNo.Dispose();
                    }
                };
                Application.Run(form);
            }
            catch (Exception ex)
            {
                failure ??= ex;
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(timeoutMs), "The main window did not close in time.");
        if (failure != null)
            throw new Exception("UI steps failed: " + failure, failure);
    }

    /// <summary>Waits on the UI thread (keeping the message loop running) until the condition holds.</summary>
    public static async Task WaitUntil(Func<bool> condition, int timeoutMs = 20000)
    {
        var end = DateTime.Now.AddMilliseconds(timeoutMs);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "Condition not met in time.");
            await Task.Delay(50);
        }
    }

    public static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
