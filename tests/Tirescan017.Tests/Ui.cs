// WinForms tests share one message loop thread at a time: no parallel test runs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tirescan017.Tests;

/// <summary>
/// Runs user steps on a modal dialog once it is shown, as a person would (under Xvfb).
/// </summary>
internal static class Ui
{
    public static DialogResult ShowDialog(Form dialog, Action<Form> steps)
    {
        Exception? failure = null;
        dialog.Shown += (s, e) => dialog.BeginInvoke(new MethodInvoker(() =>
        {
            try { steps(dialog); }
            catch (Exception ex) { failure = ex; dialog.Dispose(); }
        }));
        var result = dialog.ShowDialog();
        if (failure != null) throw new AggregateException(failure);
        return result;
    }

    /// <summary>
    /// Calls <paramref name="step"/> on the UI thread as soon as a form of type T is open.
    /// </summary>
    public static System.Windows.Forms.Timer WhenOpen<T>(Action<T> step) where T : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form == null) return;
            timer.Stop();
            try { step(form); }
            catch (Exception ex) { Failure = ex; form.Dispose(); }
        };
        timer.Start();
        return timer;
    }

    /// <summary>The last exception of a <see cref="WhenOpen"/> step (it closed the form).</summary>
    public static Exception? Failure { get; set; }

    public static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    public static T Find<T>(Control root, string name) where T : Control => All(root).OfType<T>().First(c => c.Name == name);
}
