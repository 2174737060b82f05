/*
 * A borderless modal WinForms wait dialog that runs queued delegates on a background task while
 * showing status text, an optional marquee/percentage bar or animated image, and an abort button.
 * The static form field holds the dialog currently accepting work. StartShowDialog either creates
 * a new form and shows it modally (on the parent's thread when needed) or appends the work to the
 * existing form's queue. It then waits for the DoAction's Finished signal and rethrows its Error.
 * The background task runs DoNext repeatedly until the queue is empty or the dialog was aborted;
 * it then marks leftovers finished, clears the static slot and sets DialogResult to close the
 * dialog.
 */
using LANNELIO;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Tirescan.Forms.Properties;

using DialogResult = System.Windows.Forms.DialogResult;
using Strings = Tirescan.Forms.Properties.Strings;

namespace Tirescan.Forms
{
    public partial class WaitingForm : Form
    {
        /// <summary>
        /// The dialog that new work is appended to. It is set in StartShowDialog's show delegate
        /// and cleared when the queue is drained or the form closes.
        /// </summary>
        private static WaitingForm form = null;
        /// <summary>
        /// Held both while StartShowDialog decides between reusing and creating a form and while
        /// DoNext dequeues or shuts down. Because of this, work can't be appended to a form that
        /// has just decided to close.
        /// </summary>
        private static object LOCK = new object();

        /// <summary>
        /// Static defaults read by every new form's constructor; the setters below also update the
        /// live form.
        /// </summary>
        static bool _progressCycleEnabled = false;
        static bool _progressBarEnabled = true;

        /// <summary>
        /// Concurrent because callers enqueue while the background task dequeues.
        /// </summary>
        private ConcurrentQueue<DoAction> actions = new ConcurrentQueue<DoAction>();
        /// <summary>
        /// Created once by StartActions. The abort handler and Dispose wait on it.
        /// </summary>
        private Task? doTask;
        /// <summary>
        /// Set while the abort handler waits for doTask, so OnFormClosing rejects any close request
        /// in that time.
        /// </summary>
        private bool preventClosing = false; // prevent cancelling

        /// <summary>
        /// Private: instances are created only by StartShowDialog's show delegate.
        /// </summary>
        private WaitingForm()
        {
            InitializeComponent();
            this.pbCycle.Visible = ProgressCycleEnabled;
            this.progressBar.Visible = ProgressBarEnabled;
            FormDropShadow.ApplyShadows(this);
            // btnAbort_Click sets the result once the task has stopped. Mono closes a modal form
            // as soon as a clicked button carries a DialogResult, before its Click handler runs.
            this.btnAbort.DialogResult = DialogResult.None;
            // Binds the label to this form's Text, so every Text assignment, including from
            // UpdateGui, changes the label.
            this.lblText.DataBindings.Add(nameof(Text), this, nameof(Text));
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            Text = string.Empty;
        }

        [AllowNull]
        public override string Text
        {
            get => base.Text;
            // Callable from any thread: off the UI thread it re-runs itself through a blocking
            // Invoke. null is stored as an empty string.
            set
            {
                if (base.InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => this.Text = value));
                    return;
                }
                base.Text = value ?? string.Empty;
            }
        }

        public static bool ProgressCycleEnabled
        {
            get => _progressCycleEnabled;
            set
            {
                _progressCycleEnabled = value;
                if (form != null) form.pbCycle.Visible = value;
            }
        }

        public static bool ProgressBarEnabled
        {
            get => _progressBarEnabled;
            set
            {
                _progressBarEnabled = value;
                if (form != null) form.progressBar.Visible = value;
            }
        }

        /// <summary>
        /// The action now running. DoNext sets it, clears it after draining the queue, and
        /// UpdateGui and btnAbort_Click read it.
        /// </summary>
        public DoAction? CurrentAction { get; private set; }

        /// <summary>
        /// Set only by the abort button. Once true, DoNext runs no more queued actions and
        /// StartShowDialog won't reuse this form.
        /// </summary>
        private bool Aborted { get; set; }

        /// <summary>
        /// Run an delegate asynchronously. Will display WaitingForm with given text and Abort-Button.
        /// </summary>
        /// <param name="text">Text of WaitingForm</param>
        /// <param name="action">Delegate which should be run asynchronously as parameterless or asynchronous delegate</param>
        /// <param name="parent">the parent window</param>
        public async static Task StartShowDialog(string text, Action? action, Control? parent)
        {
            // A null delegate returns at once: no dialog is shown.
            if (action is null) return;
            await StartShowDialog(new DoAction(action, text), parent);
        }

        /// <summary>
        /// Run an delegate asynchronously. Will display WaitingForm with given text and Abort-Button.
        /// </summary>
        /// <param name="text">Text of WaitingForm</param>
        /// <param name="asyncFunction">Delegate which should be run asynchronously as parameterless or asynchronous delegate</param>
        /// <param name="parent">the parent window</param>
        public async static Task StartShowDialog(string text, Func<Task>? asyncFunction, Control? parent)
        {
            if (asyncFunction is null) return;
            await StartShowDialog(new DoAction(asyncFunction, text), parent);
        }

        /// <summary>
        /// Run an delegate asynchronously. Will display WaitingForm with given StatusToken text and Abort-Button.
        /// </summary>
        /// <param name="statusToken">StatusToken used to let the user abort the action</param>
        /// <param name="action">Delegate which should be run asynchronously as parameterless or asynchronous delegate</param>
        /// <param name="parent">the parent window</param>
        public async static Task StartShowDialog(StatusToken statusToken, Action? action, Control? parent)
        {
            if (action is null) return;
            await StartShowDialog(new DoAction(action, statusToken), parent);
        }

        /// <summary>
        /// Run an delegate asynchronously. Will display WaitingForm with given StatusToken text and Abort-Button.
        /// </summary>
        /// <param name="statusToken">StatusToken used to let the user abort the action</param>
        /// <param name="asyncFunction">Delegate which should be run asynchronously as parameterless or asynchronous delegate</param>
        /// <param name="parent">the parent window</param>
        public async static Task StartShowDialog(StatusToken statusToken, Func<Task>? asyncFunction, Control? parent)
        {
            if (asyncFunction is null) return;
            await StartShowDialog(new DoAction(asyncFunction, statusToken), parent);
        }

        /// <summary>
        /// Core of the public overloads: show or enqueue under LOCK, then wait for this action
        /// outside the lock.
        /// </summary>
        private async static Task StartShowDialog(DoAction doAction, Control? parent)
        {
            if (doAction is null)
                return;

            Monitor.Enter(LOCK);
            try
            {
                var existingForm = WaitingForm.form;
                // A form that already has a DialogResult or was aborted is closing, and queued work
                // would never run on it. So a new form is created in that case.
                if (existingForm is null || existingForm.IsDisposed || existingForm.DialogResult != DialogResult.None || existingForm.Aborted)
                {
                    WaitingForm? frm = null;
                    // Without a parent this is false, so the dialog is shown on the calling
                    // thread.
                    bool invokeRequired = parent?.InvokeRequired ?? false;

                    // The background task is started before ShowDialog, so the action may begin,
                    // or even finish, before the dialog appears.
                    Action show = delegate
                    {
                        frm = new WaitingForm();
                        WaitingForm.form = frm;

                        frm.Enqueue(doAction);
                        frm.StartActions();

                        if (doAction.StatusToken != null)
                            frm.Text = doAction.StatusToken.StatusText;

                        // ShowDialog blocks until the dialog closes. If this thread kept LOCK,
                        // DoNext could never take it to dequeue or finish, and the dialog would
                        // never close. The check also lets the finally block below skip a second
                        // Exit.
                        if (Monitor.IsEntered(LOCK))
                            Monitor.Exit(LOCK);

                        if (parent != null)
                            frm.StartPosition = FormStartPosition.CenterParent;
                        else
                            frm.StartPosition = FormStartPosition.CenterScreen;

                        frm.ShowDialog(parent);
                        // Disposed once its modal loop has ended: until then Mono's loop holds the form
                        // (the owner of new top-level windows) and, without its handle, never ends.
                        frm.Dispose();
                    };

                    // BeginInvoke doesn't wait for the dialog; the caller is then held only by the
                    // Finished loop below. When show runs inline, ShowDialog blocks here until the
                    // dialog closes.
                    if (invokeRequired)
                        parent?.BeginInvoke(new MethodInvoker(show));
                    else
                        show();
                }
                else
                {
                    // The action is appended behind earlier ones and becomes CurrentAction when
                    // DoNext reaches it.
                    existingForm?.Enqueue(doAction);
                }
            }
            finally
            {
                // The show delegate may already have released the lock on this thread.
                if (Monitor.IsEntered(LOCK))
                    Monitor.Exit(LOCK);
            }

            if (doAction != null)
            {
                if (!doAction.Finished)
                {
                    // Polls in 100 ms steps on a pool thread, so the caller's thread is not
                    // blocked. It stops early when the token reports cancellation, and then
                    // returns even if the action hasn't finished.
                    await Task.Run(() =>
                    {
                        Thread.CurrentThread.SetNameIfEmpty("ProgressDlg");
                        while (!doAction.Finished)
                        {
                            if (doAction.IsCancellationRequested)
                                break;

                            doAction.WaitForFinish(100);
                        }
                    });
                }
                // An exception captured by DoNext reaches the StartShowDialog caller here. For
                // example, if the delegate throws an IOException, DoNext stores it in Error and it
                // is thrown here.
                if (doAction.Error != null)
                    throw doAction.Error;
            }
        }

        /// <summary>
        /// Shows the first action's text and progress as soon as the form loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.Focus();
            this.UpdateGui();
        }

        /// <summary>
        /// Subscribes to the token's events so text and progress changes refresh the dialog. DoNext
        /// unsubscribes after the action has run.
        /// </summary>
        private void Enqueue(DoAction action)
        {
            if (action is null)
                return;

            actions.Enqueue(action);
            if (action.StatusToken != null)
            {
                action.StatusToken.StatusTextChanged += StatusToken_StatusTextChanged;
                action.StatusToken.ProgressChanged += StatusToken_ProgressChanged;
            }
        }

        /// <summary>
        /// Idempotent: one worker per form. Wait() keeps doTask incomplete until the whole DoNext
        /// chain has ended.
        /// </summary>
        private void StartActions()
        {
            if (doTask != null)
                return;

            this.doTask = Task.Run(() =>
            {
                Thread.CurrentThread.SetNameIfEmpty("WaitingFormDoTask");
                this.DoNext()?.Wait();
            });
        }

        private async Task DoNext()
        {
            DoAction? currentAction = null;
            lock (LOCK)
            {
                // Ends when the queue is empty or Aborted is set. An action dequeued after an
                // abort is marked finished without running, and so is every remaining one, so all
                // StartShowDialog waiters are released.
                if (!actions.TryDequeue(out currentAction) || Aborted)
                {
                    if (currentAction != null) currentAction.Finished = true;
                    while (actions.TryDequeue(out var remainingAction)) remainingAction.Finished = true;
                    // Cleared inside the lock, so any later StartShowDialog creates a new form
                    // instead of enqueuing onto this closing one.
                    if (form == this) form = null!;
                    CurrentAction = null;
                    if (!this.IsDisposed && base.IsHandleCreated)
                    {
                        // Setting DialogResult on the UI thread ends the ShowDialog modal loop:
                        // Cancel after an abort, OK otherwise. This happens only if the window
                        // handle exists.
                        this.BeginInvoke(new MethodInvoker(delegate ()
                        {
                            this.DialogResult = Aborted ? DialogResult.Cancel : DialogResult.OK;
                        }));
                    }
                    return;
                }
            }

            CurrentAction = currentAction;
            BeginUpdateGui();

            if (currentAction != null)
            {
                try
                {
                    // Action runs synchronously on the worker thread, and Func<Task> is awaited.
                    // Any other delegate type throws, and the catch block stores that as Error.
                    switch (currentAction.Action)
                    {
                        case Action f:
                            f();
                            break;
                        case Func<Task> f:
                            await f();
                            break;
                        default:
                            throw new InvalidOperationException("Unknown delegate type for WaitingForm");
                    }
                }
                catch (Exception ex)
                {
                    // Not rethrown here, so later queued actions still run; StartShowDialog
                    // rethrows the exception for this action's caller.
                    currentAction.Error = ex;
                }
                finally
                {
                    if (currentAction.StatusToken != null)
                    {
                        currentAction.StatusToken.StatusTextChanged -= StatusToken_StatusTextChanged;
                        currentAction.StatusToken.ProgressChanged -= StatusToken_ProgressChanged;
                    }
                    // Set last, after unsubscribing, because this releases anyone waiting on the
                    // action.
                    currentAction.Finished = true;
                }
            }

            // Moves on to the next queued action; the chain ends through the early return above.
            await this.DoNext();
        }

        /// <summary>
        /// Non-blocking variant for the worker and event threads: it queues UpdateGui rather than
        /// waiting for the UI thread.
        /// </summary>
        private void BeginUpdateGui()
        {
            if (!IsHandleCreated || IsDisposed) return;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.BeginUpdateGui));
                return;
            }
            UpdateGui();
        }

        private void UpdateGui()
        {
            if (!IsHandleCreated || IsDisposed) return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateGui));
                return;
            }

            var currentAction = CurrentAction;
            // -1 stands for "no percentage known".
            int progress = currentAction?.StatusToken?.ProgressPercentage ?? -1;

            bool cancellationPending = Aborted || (currentAction?.StatusToken?.IsCancellationRequested ?? false);
            // Text priority: the aborting message first, then the token's status text, then the
            // action's own text.
            if (cancellationPending)
                Text = Strings.AbortingTask;
            else if (currentAction?.StatusToken != null)
                Text = currentAction?.StatusToken?.StatusText ?? string.Empty;
            else Text = currentAction?.Text;

            // Out-of-range values are clamped to the bar's limits. For example, with a 0..100
            // range, -1 gives a marquee bar with value 0, and 150 becomes 100.
            progressBar.Style = progress <= -1 ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous; // > -1 = percentage
            if (progress < progressBar.Minimum)
                progress = progressBar.Minimum;
            else if (progress > progressBar.Maximum)
                progress = progressBar.Maximum;

            progressBar.Value = progress;

            // Hidden when no action is running or its token doesn't allow cancelling.
            btnAbort.Visible = currentAction?.CanBeCanceled ?? false;
        }

        /// <summary>
        /// Order matters: it marks Aborted and cancels the current and queued actions first, then
        /// waits for the worker off the UI thread with closing blocked, and closes only after that.
        /// After a 10 s timeout the dialog closes anyway.
        /// </summary>
        private async void btnAbort_Click(object sender, EventArgs e)
        {
            try
            {
                string actionText = !String.IsNullOrEmpty(CurrentAction?.Text) ? CurrentAction.Text : this.Text;
                Logger.Log("User cancels process. Last action: " + (!String.IsNullOrEmpty(actionText) ? "\"" + actionText + "\"" : "-"), ELogType.Debug);

                Aborted = true;
                this.btnAbort.Enabled = false;

                var currAction = CurrentAction;
                currAction?.Cancel();

                // A snapshot, because the worker may dequeue at the same time.
                foreach (var action in this.actions.ToArray())
                {
                    if (action.CanBeCanceled)
                        action.Cancel();
                }

                BeginUpdateGui();

                preventClosing = true;
                try
                {
                    await Task.Run(() =>
                    {
                        if (this.doTask is not null && !doTask.Wait(10000))
                        {
                            Console.WriteLine("Task could not be canceled withing the specified time");
                        }
                    });
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error while aborting task: " + ex.Message);
                    if (currAction != null) currAction.Error = ex;
                }
                finally
                {
                    preventClosing = false;
                }

                // Closes the modal dialog once the worker has stopped or the wait timed out.
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex) when (ex is OperationCanceledException || ex.InnerException is OperationCanceledException)
            {

            }
            catch (Exception ex)
            {
                Logger.Log("Error in DoTask: " + ex.Message, ELogType.Debug);
            }
            finally
            {
                this.btnAbort.Enabled = true;
            }
        }

        /// <summary>
        /// May be raised on any thread, and after the form is gone, hence the checks.
        /// </summary>
        private void StatusToken_StatusTextChanged(object? sender, EventArgs e)
        {
            if (!IsHandleCreated || Disposing || IsDisposed) return;
            BeginUpdateGui();
        }

        private void StatusToken_ProgressChanged(object? sender, EventArgs e)
        {
            if (!IsHandleCreated || Disposing || IsDisposed) return;
            BeginUpdateGui();
        }

        /// <summary>
        /// Keeps focus on the dialog while it is shown.
        /// </summary>
        private void WaitingForm_Leave(object sender, EventArgs e)
        {
            this.Focus();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (preventClosing)
                e.Cancel = true;
            else base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Keeps the static slot from pointing at a closed form.
            if (form == this) form = null!;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Waits up to 15 s in 100 ms steps for the worker. DoEvents processes pending messages
        /// meanwhile, so callbacks that the worker or its actions sent to the UI thread can run and
        /// the worker can finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (doTask != null)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                do
                {
                    if (doTask?.Wait(100) == true)
                        break; // Wait until action has finished

                    Application.DoEvents(); // Mutlithreading -> DoEvents to allow running other threads
                }
                while (stopwatch.ElapsedMilliseconds < 15000);
            }

            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Wraps a delegate with its display text, an optional StatusToken, and the outcome (Error,
    /// Finished) that DoNext writes and StartShowDialog reads.
    /// </summary>
    public class DoAction
    {
        private bool _finished;
        public string? Text { get; set; }
        public Delegate Action { get; }

        public StatusToken StatusToken { get; }
        /// <summary>
        /// Without a token, an action can't be cancelled and never reports a cancellation request.
        /// </summary>
        public bool CanBeCanceled => this.StatusToken?.CanBeCanceled ?? false;
        public bool IsCancellationRequested => this.StatusToken?.IsCancellationRequested ?? false;

        public Exception? Error { get; set; }

        /// <summary>
        /// true signals every waiter in WaitForFinish; false makes them block again.
        /// </summary>
        public bool Finished
        {
            get => _finished;
            set
            {
                _finished = value;
                if (value) finishResetEvent.Set();
                else finishResetEvent.Reset();
            }
        }

        private ManualResetEvent finishResetEvent = new ManualResetEvent(initialState: false);

        public DoAction(Delegate action, string text = "")
        {
            this.Action = action;
            this.Text = text;
        }

        /// <summary>
        /// The text is copied from the token's StatusText once, at construction; a null token gives
        /// an empty text.
        /// </summary>
        public DoAction(Delegate action, StatusToken cancellationToken) : this(action, cancellationToken?.StatusText ?? string.Empty)
        {
            this.StatusToken = cancellationToken;
        }

        /// <summary>
        /// -1 waits without limit. Returns true only if Finished was set within the time given.
        /// </summary>
        public bool WaitForFinish(int milliseconds = -1)
        {
            return finishResetEvent.WaitOne(milliseconds);
        }

        /// <summary>
        /// Does nothing when there is no token.
        /// </summary>
        public void Cancel() => this.StatusToken?.Cancel();
    }
}
