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
    private static MainForm window;
    private static Thread loop;

    public static GuiController Gui => GuiController.Instance;

    /// <summary>
    /// Opens the main window as Program.Main does, once per test process: the program starts only once in a
    /// process (its licence setup is made once; closing the main window disposes GuiController and the core
    /// Controller). The window is closed as the program closes itself when the test process ends.
    /// </summary>
    private static MainForm Window()
    {
        lock (sync)
        {
            if (window != null)
                return window;
            MainForm form = null;
            Exception failure = null;
            var shown = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                try
                {
                    // The program's folder is that of its exe (the entry assembly when it runs); the test
                    // host has none, so it is pointed at TirescanGui.exe beside the tests.
                    typeof(LANNELIO.ApplicationPaths).GetField("exePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                        .SetValue(null, new Uri(typeof(Program).Assembly.CodeBase).LocalPath);
                    // The licence and update calls of the start go to this machine (nothing listens on port 9).
                    LANNELIO.Database.Properties.Settings.Default["LicenseServerAddress"] = "http://127.0.0.1:9/";
                    Program.PrepareApp();
                    GuiController.UpdateLanguage();
                    GuiController.CreateInstance();
                    GuiController.Instance.Init();
                    form = new MainForm(Array.Empty<string>());
                    Gui.MainForm = form;
                    form.Shown += (s, e) => shown.Set();
                    Application.Run(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    shown.Set();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(shown.Wait(120000), "The main window did not open in time.");
            if (failure != null)
                throw new Exception("The main window did not open: " + failure, failure);
            // xunit runs .NET Framework tests in an AppDomain of their own and unloads it at the end, where ProcessExit
            // does not come: unclosed, the window's GuiController is finalized after the UI thread is aborted, and its
            // Dispose waits for that thread forever (the test host never exits).
            EventHandler close = (s, e) => Close(form, thread);
            AppDomain.CurrentDomain.ProcessExit += close;
            AppDomain.CurrentDomain.DomainUnload += close;
            loop = thread;
            return window = form;
        }
    }

    // Closed as the program closes itself; the question whether to save the project is answered
    // with No, as a user discarding it would.
    private static void Close(MainForm form, Thread thread)
    {
        if (!thread.IsAlive)
            return;
        form.BeginInvoke(new Action(() =>
        {
            var answerNo = new System.Windows.Forms.Timer { Interval = 100 };
            answerNo.Tick += (_, _) =>
            {
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && f.Modal).ToArray())
                    dialog.DialogResult = DialogResult.No;
            };
            answerNo.Start();
            GuiController.CloseApplication(true);
        }));
        thread.Join(20000);
    }

    /// <summary>
    /// Waits at most <paramref name="timeoutMs"/> for the program's Application.Run to return, as Program.Main's does
    /// before its update step; false while the main loop still runs.
    /// </summary>
    public static bool RunReturned(int timeoutMs) => loop.Join(timeoutMs);

    /// <summary>
    /// Runs <paramref name="steps"/> on the UI thread of the main window (opened at the first call) and waits
    /// for them. Exceptions of the steps fail the test.
    /// </summary>
    public static void RunMainWindow(Func<MainForm, Task> steps, int timeoutMs = 60000)
    {
        var form = Window();
        var done = new TaskCompletionSource<bool>();
        form.BeginInvoke(new Action(async () =>
        {
            try
            {
                await steps(form);
                done.SetResult(true);
            }
            catch (Exception ex)
            {
                done.SetException(ex);
            }
        }));
        if (!done.Task.Wait(timeoutMs))
        {
            // Windows the steps left open are named in the failure and closed, so that the next test finds the main window alone.
            var left = "";
            form.Invoke(new Action(() =>
            {
                foreach (var open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
                {
                    left += " " + (open is Tirescan.Forms.BigMessageBox box ? "\"" + box.Message + "\"" : open.GetType().Name);
                    open.Close();
                }
            }));
            Assert.Fail("The steps in the main window did not end in time. Left open:" + left);
        }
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

    /// <summary>The named field of a form or control (declared by its type or a base type); default when it has none.</summary>
    public static T Field<T>(object owner, string name)
    {
        for (var type = owner.GetType(); type != null; type = type.BaseType)
            if (type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance) is { } field)
                return field.GetValue(owner) is T value ? value : default;
        return default;
    }

    /// <summary>Raises a mouse event of the control (OnClick, OnMouseDown, …) as the mouse does, also when it is not on screen.</summary>
    public static void Mouse(Control control, string method, EventArgs args)
        => typeof(Control).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.Invoke(control, new object[] { args });

    /// <summary>Sends keys or the mouse through the X server (xdotool), as a user's do.</summary>
    public static async Task Xdotool(params string[] args)
    {
        var start = new System.Diagnostics.ProcessStartInfo("xdotool", string.Join(" ", args.Select(a => "\"" + a.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""))) { UseShellExecute = false };
        using var process = System.Diagnostics.Process.Start(start);
        await Task.Run(process.WaitForExit);
        Assert.Equal(0, process.ExitCode);
    }

    /// <summary>Clicks the control as the mouse does.</summary>
    public static void Click(Control control, EventArgs e = null) => Mouse(control, "OnClick", e ?? EventArgs.Empty);
}
