/*
 * Runs the checks and dialogs that must pass before a tire-measurement project can be closed, and
 * then saves or exports it. FinishProject is the entry point. It asks about missing IDs and
 * unfinished tires, runs CheckInputs (mandatory fields, axle consistency, DOT codes), lets the
 * user handle implausible tread depths, and then exports the project or sends it to
 * post-processing. A shared StatusToken carries cancellation and status text through all of these
 * steps, and its final state decides the return value. The rest of the file keeps app-defined
 * custom properties in line with projects and maps, and stores per-layout scan-sequence defaults
 * as XML in the settings.
 */
using System.ComponentModel;
using CyneRa.PelleRio.Interfaces;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Print;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using VALMETIX;
using static Tirescan.Gui.MandatoryFieldHandler;
using Strings = Tirescan.Gui.Properties.Strings;

namespace Tirescan.Gui;

public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
{
    #region methods

    #region public methods

    /// <summary>
    /// Process final steps and close project.
    /// </summary>
    public async Task<bool> FinishProject(StatusToken cancellation = null, bool forceExport = false)
    {
        // A caller may pass no token, so a local one is created. Every abort path cancels it, and
        // the method's result at the end is read from it.
        cancellation ??= new StatusToken();
            
        try
        {
            IMapProject project = controller.Project;

            if (project != null)
            {
                // The non-short-circuit `|` still gives a plain OR here. The finishing steps run
                // when the project is neither finished nor untouched, or when forceExport is set;
                // otherwise the method goes straight to deleting the active order.
                if (!IsProjectFinishedOrUntouched | forceExport)
                {
                    // if there are no error or only handled ones (e.g. user has selected to ignore) 

                    FinishAction action = FinishAction.Export;

                    // The prevention flags are read once, before any dialog. Answers given in the
                    // dialogs below do not change which later checks run.
                    EFinishingPrevents prevents = WhatPreventsToFinishProject();

                    if (prevents.HasFlag(EFinishingPrevents.IdMissing))
                    {
                        // Declining the missing-ID dialog cancels the token, so the caller's
                        // shared token also shows the abort.
                        if (!ShowMissingIdDlg())
                        {
                            cancellation.Cancel();
                            return false;
                        }
                    }

                    if (prevents.HasFlag(EFinishingPrevents.NotAllTiresCompleted))
                    {
                        if (!ShowCompleteProjectDlg(null))
                        {
                            cancellation.Cancel();
                            return false;
                        }
                    }

                    // A failed input check returns false without cancelling the token. The caller
                    // sees false, but the token stays uncancelled.
                    if (!CheckInputs(project))
                        return false;

                    if (prevents.HasFlag(EFinishingPrevents.UnplausibleMeasurements))
                    {
                        // The result decides what comes next. Abort stops here. ToPostProcess
                        // switches the later branch from export to the post-processing directory.
                        // Continue keeps the export action.
                        EFinishDecissions userSelection = HandleUnplausibleMesurements(project);

                        if (userSelection == EFinishDecissions.Abort)
                        {
                            cancellation.Cancel();
                            return false;
                        }
                        else if (userSelection == EFinishDecissions.ToPostProcess)
                        {
                            action = FinishAction.PostProcess;
                        }
                    }

                    if (action == FinishAction.Export)
                    {
                        // extended wait feedback
                        await WaitingForm.StartShowDialog(statusToken: cancellation,
                        #region doAction
                        action: () =>
                        {
                            // The loop repeats only through the Retry path in the catch block.
                            // Every other path reaches a break, either inside the branches or
                            // after the try/catch.
                            while (true)
                            {
                                try
                                {
                                    if (AutoExportEnabled)
                                    {
                                        // With auto-export on, its result alone decides success. A
                                        // false result cancels the token and leaves the loop
                                        // without asking again.
                                        bool isExported = AutoExport(cancellation);

                                        if (!isExported)
                                        {
                                            cancellation.Cancel();
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        string destPath = null;
                                        // Saving goes ahead when the dialog returns OK or when it
                                        // leaves a non-empty destPath. Otherwise the token is
                                        // cancelled in the else branch.
                                        if (ShowSaveUnderProjectDlg(ref destPath, false) == DialogResult.OK || !string.IsNullOrEmpty(destPath))
                                        {
                                            // The status text shows only the file name, not the
                                            // full path. For example, a destination of
                                            // C:\out\car.tsp is shown as "car.tsp" in the saving
                                            // message.
                                            cancellation.StatusText = string.Format(Strings.Saving, System.IO.Path.GetFileName(destPath));

                                            SaveProjectTo(project, destPath, true);

                                            // The order export runs only when an order is loaded.
                                            // Its result is also stored on the auto-export info,
                                            // if present, before a failure cancels the token.
                                            if (MilanixCurrentOrder != null)
                                            {
                                                cancellation.StatusText = Tirescan.Gui.Properties.AsaStrings.ExportToMilanix;
                                                bool exportSuccessful = AsaFinishOrder();
                                                if (autoExportInfo != null)
                                                    autoExportInfo.MilanixExport.IsCompleted = exportSuccessful;

                                                if (!exportSuccessful)
                                                {
                                                    cancellation.Cancel();
                                                    break;
                                                }
                                            }

                                            // Listeners are told that the export state changed
                                            // only after a local save (and order export, if any)
                                            // has finished.
                                            ExportStatusChanged?.Invoke(this, EventArgs.Empty);
                                        }
                                        else
                                        {
                                            cancellation.Cancel();
                                        }
                                    }

                                    // The file currently held by the post-processing manager is
                                    // removed from the post-processing directory only after an
                                    // export that was not cancelled. An aborted export leaves it
                                    // in place.
                                    if (!cancellation.IsCancellationRequested && postProcessingManager.CurrentFile is not null)
                                        postProcessingManager.DeleteCurrentFromPostProcessDir();
                                }
                                catch (Exception ex)
                                {
                                    // Once the token is cancelled, only OK is offered, so the user
                                    // cannot retry an operation that was already cancelled.
                                    var buttons = cancellation.IsCancellationRequested ? MessageBoxButtons.OK : MessageBoxButtons.RetryCancel;

                                    var msgResult = HandleErrors(ex, Tirescan.Gui.Properties.ErrorStrings.SAVE_EXPORT_ERROR, "", buttons);

                                    if (msgResult == DialogResult.Retry)
                                    {
                                        Log("User selected retry");
                                        // Retry goes back to the start of the while loop and
                                        // repeats the whole export step, including the auto-export
                                        // or save dialog.
                                        continue;
                                    }
                                    else
                                    {
                                        Log("User selected abort");
                                        cancellation.Cancel();
                                    }
                                }
                                break;
                            }
                        }, this.MainForm);
                        #endregion
                    }
                    else if (action == FinishAction.PostProcess)
                    {
                        // send project to file to post processing database directory 
                        if (!await ShowSaveProjectToPostProcessDirDlgAsync())
                        {
                            // The post-processing dialog returns false when the project was not
                            // placed in the post-processing directory. Finishing is then treated
                            // as cancelled.
                            cancellation.Cancel();
                            return false;
                        }
                    }
                }

                // delete aktive order at database, if it is not canceled.
                if (!cancellation.IsCancellationRequested && activeOrder != null)
                {
                    // The field is cleared before DeleteOrder runs. If DeleteOrder throws,
                    // activeOrder is already null.
                    Order oldOrder = activeOrder;
                    activeOrder = null;
                    DeleteOrder(oldOrder);
                }
            }
        }
        catch (Exception ex) when (ex.IsOperationCanceledException())
        {
            // An operation-cancelled exception from any step above becomes a normal false result,
            // with the token cancelled. Other exceptions propagate to the caller.
            cancellation.Cancel();
            return false;
        }

        // True only when no step cancelled the token. This also covers an untouched project whose
        // active order was deleted.
        return !cancellation.IsCancellationRequested;
    }

    /// <summary>
    /// Returns the tires whose rating is not plausible, in the order of vehicle.Tires. An empty
    /// array means every tire passed.
    /// </summary>
    public TireMap[] GetUnplausibleMeasurements(TireMapProject vehicle)
    {
        ArgumentNullException.ThrowIfNull(vehicle, nameof(vehicle));

        // Every tire is assumed to have a non-null Rating, because the lambda dereferences it
        // directly.
        return vehicle.Tires.Where(tire => !tire.Rating.IsRatingPlausible).ToArray();
    }

    /// <summary>
    /// Returns Continue when the project is not a TireMapProject, when the verification mode is
    /// Off, or when no tire is implausible. Otherwise it shows a warning whose buttons depend on
    /// the verification mode and on whether post-processing is enabled. It maps the answer to
    /// ToPostProcess, Continue, or Abort (correct the data).
    /// </summary>
    public EFinishDecissions HandleUnplausibleMesurements(IMapProject project)
    {
        ArgumentNullException.ThrowIfNull(project, nameof(project));

        // The setting is stored as a number and cast to the enum. A stored value outside the
        // enum's members is treated like Verify or the ignore-capable mode by the comparisons
        // below, but never like Off.
        var unplausibleMeasurementsBehaviour = (EUnplausibleDepthsVerficationMode)Tirescan.Gui.Properties.Settings.Default.UnplausibleDepthsVerficationMode;
        if (project is TireMapProject vehicle && unplausibleMeasurementsBehaviour != EUnplausibleDepthsVerficationMode.Off)
        {
            // check if there are unplausible tires
            var unplausibleTireResults = GetUnplausibleMeasurements(vehicle);

            if (unplausibleTireResults.Any())
            {
                string msg;

                // check count of unplausible tires
                if (unplausibleTireResults.Length == 1)
                {
                    // One tire gets a singular message. For several tires, all their location
                    // strings are joined by WriteEnumeration into a single list.
                    msg = string.Format(Strings.TireXHasUnplausibleValues, unplausibleTireResults.First().GetLocationString(true));
                }
                else
                {
                    msg = string.Format(Strings.TiresXYHasUnplausibleValues,
                        LANNELIO.StringExtensions.WriteEnumeration(unplausibleTireResults.Select(t => t.GetLocationString(true)).ToArray()));
                }

                MessageBoxButtons buttons;
                ButtonTexts buttonTexts;

                if (PostProcessingEnabled)
                {
                    msg += "\n" + Strings.RecommendToCorrectOrPostProcessValues;

                    // In Verify mode, ignoring is not offered. OK means post-process and Cancel
                    // means correct. In the other active mode, Yes means post-process, No means
                    // ignore, and Cancel means correct.
                    if (unplausibleMeasurementsBehaviour == EUnplausibleDepthsVerficationMode.Verify)
                    {
                        buttons = MessageBoxButtons.OKCancel;
                        buttonTexts = ButtonTexts.FromOkCancel(Strings.ToPostProcess, Strings.Correction);
                    }
                    else
                    {
                        buttons = MessageBoxButtons.YesNoCancel;
                        buttonTexts = ButtonTexts.FromYesNoCancel(Strings.ToPostProcess, Strings.Ignore, Strings.Correction);
                    }

                }
                else
                {
                    msg += "\n" + Strings.RecommendToCorrectValues;

                    if (unplausibleMeasurementsBehaviour == EUnplausibleDepthsVerficationMode.Verify)
                    {
                        // Without post-processing in Verify mode, the only button is labelled
                        // Correction. Its OK result falls through the checks below to the
                        // correction path.
                        buttons = MessageBoxButtons.OK;
                        buttonTexts = ButtonTexts.FromOk(Strings.Correction);
                    }
                    else
                    {
                        // Here Yes is labelled Correction and No is Ignore. A Yes answer with
                        // post-processing disabled skips the inner check and reaches the
                        // correction path.
                        buttons = MessageBoxButtons.YesNo;
                        buttonTexts = ButtonTexts.FromYesNo(Strings.Correction, Strings.Ignore);
                    }

                }

                var dialogResult = FormMessageHandler.ShowMessageBox(msg, Strings.UnplausibleMeasureValues, buttons, MessageBoxIcon.Warning, buttonTexts);

                // OK or Yes means post-process only when post-processing is enabled. With it
                // disabled, the same results fall through to correction. For example, in Verify
                // mode without post-processing, pressing OK (Correction) opens the tread-depth
                // views and returns Abort.
                if (dialogResult is DialogResult.OK or DialogResult.Yes)
                {
                    if (PostProcessingEnabled)
                    {
                        Log("User send project to post processing because of unplausible tread depths.");

                        return EFinishDecissions.ToPostProcess;
                    }
                }
                else if (dialogResult == DialogResult.No)
                {
                    Log("User ignored unplausible tread depths.");

                    return EFinishDecissions.Continue;
                }

                //  user select to correct data => show tire detail sections of all unplausible tires
                BeginInvokeOnGuiThread(() =>
                {
                    // A null result from FindView is replaced by an empty collection. Only views
                    // that can be opened and that show one of the implausible tires are expanded.
                    foreach (var treadDepthView in this.FindView<ITreadDepthView>() ?? [])
                    {
                        if (treadDepthView.CanOpenView() && unplausibleTireResults.Contains(treadDepthView.Tire))
                        {
                            treadDepthView.OpenView(true, GUI_ELEMENT_TIRE_TREAD_DEPH_VIEW);
                        }
                    }
                });

                // Every correction answer, and closing the dialog, ends as Abort. The tread-depth
                // views are opened asynchronously on the GUI thread, after this method returns.
                return EFinishDecissions.Abort;
            }
        }
        return EFinishDecissions.Continue;
    }

    public MixedTireSetupResult CheckMixedTireSetup(TireMapProject vehicle)
    {
        ArgumentNullException.ThrowIfNull(vehicle, nameof(vehicle));

        // The detection mode and tread-width deviation come from this controller's settings
        // properties, so results follow the current configuration.
        return vehicle.HasMixedTireSetup(MixedTireSetupDetermination, MixedTireSetupTreadWidthDeviation);
    }

    public bool CheckInputs(bool showPrompt = true)
    {
        // Uses the project currently open in the controller, which may be null. In that case the
        // overload below returns true.
        return CheckInputs(controller.Project, showPrompt);
    }

    /// <summary>
    /// Returns true for projects that are not TireMapProject. For a vehicle, the checks run in a
    /// fixed order: mandatory fields, then axle consistency, then DOT codes. The first failed step
    /// returns false.
    /// </summary>
    public bool CheckInputs(IMapProject project, bool showPrompt = true)
    {
        if (project is TireMapProject vehicle)
        {
            if (!CheckMandatoryInputs(vehicle, showPrompt))
                return false;


            // The same action is used twice: by the axle warning's Verify answer and as the
            // correction action of the DOT message. In both cases it expands the tire data section
            // in every tire info view of the main form.
            Action doAction = () =>
            {
                BeginInvokeOnGuiThread(() =>
                {
                    // open tire input section
                    foreach (ITireInfoView tireInfoView in FindView<ITireInfoView>(MainForm))
                    {
                        tireInfoView.OpenView(true, GUI_ELEMENT_TIRE_DATA_VIEW);
                    }
                });
            };

            // check if inputs differs within an axle.
            if (Settings.Default.CheckForgottenTireInputs && IsInputFieldsPlausible == false)
            {
                // Yes is labelled Verify and opens the tire input sections, returning false. No
                // (Ignore) is only logged and the checks continue.
                var response = ShowMessageBox(Strings.TireInputsDiffersOnSameAxleWarning, Strings.TireInputsDiffersOnSameAxleWarningTitle, MessageBoxButtons.YesNo,
                          MessageBoxIcon.Warning, ButtonTexts.FromYesNo(Strings.Verfify, Strings.Ignore));

                if (response == DialogResult.Yes)
                {
                    doAction();
                    return false;
                }

                Logger.Log("Tires data differs on same axle. User ignored warning.");
            }

            // verify DOT
            HashSet<string> msgs = [];

            // A HashSet is used so that identical DOT error messages from several tires appear
            // only once in the prompt.
            if (Settings.Default.VerifyDOT)
            {
                // verify placements
                foreach (var tire in vehicle.Tires)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(tire.Dot))
                        {
                            // Tires with a null or empty DOT are skipped. The week-code-only
                            // setting changes how the DOT is parsed before it is validated.
                            LANNELIO.Dot dot = LANNELIO.Dot.ParseDot(tire.Dot, Settings.Default.DotOnlyUseWeekCode);
                            dot.ValidateDot(true);
                        }
                    }
                    catch (InvalidDotException ex)
                    {
                        // Only InvalidDotException messages are shown to the user. Other
                        // exceptions are logged and the tire counts as valid.
                        msgs.Add(ex.Message);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Error while validating DOT.");
                    }
                }
            }
            if (msgs.Count > 0)
            {
                // With showPrompt off, any DOT error returns false. Otherwise, true is returned
                // only when the user chooses Ignore and passes the settings password check.
                return showPrompt && UserDialogResult.UserSelectedIgnore == ShowWrongFieldValueMsg(msgs, doAction);
            }
        }
        // ok
        return true;
    }

    public bool CheckMandatoryInputs(bool showPrompt = true)
    {
        // A project that is not a TireMapProject becomes null here. The overload then finds no
        // missing fields and returns true.
        return CheckMandatoryInputs(controller.Project as TireMapProject, showPrompt);
    }

    public bool CheckMandatoryInputs(TireMapProject vehicle, bool showPrompt = true)
    {
        // Calls from other threads are marshalled to the GUI thread and block until the result is
        // back, because dialogs may be shown.
        if (InvokeRequired)
            return (bool)InvokeOnGuiThread(() => CheckMandatoryInputs(vehicle, showPrompt));

        // Field names are keys, so a field missing on several tires appears once. A later tire
        // overwrites the entry's action, with the same value.
        Dictionary<string, Action> missingFields = [];

        if (vehicle != null)
        {
            // Opens the first vehicle info view that can be opened. It is bound to missing vehicle
            // fields, so choosing Complete goes to the vehicle data.
            Action doAction1 = () =>
            {
                FindView<IVehicleInfoView>()?.FirstOrDefault(view => view.CanOpenView())?.OpenVehicleInfoView();
            };

            Action doAction2 = () =>
            {
                var tireInfoView = FindView<ITireInfoView>()?.FirstOrDefault(view => view.CanOpenView());

                // expand tire input section
                tireInfoView?.OpenView(true, GUI_ELEMENT_TIRE_DATA_VIEW);
            };


            // check for empty vehicle fields
            if (!CheckMandatoryVehicleInputs(vehicle, out var missingVehicleInputs))
            {
                foreach (var field in missingVehicleInputs)
                {
                    // The RDKS condition field is listed with no action. Choosing Complete for it
                    // opens nothing unless another entry supplies the action.
                    if (field == Data.Properties.Strings.RdksCondition)
                    {
                        missingFields[field] = null;
                    }
                    else
                    {
                        missingFields[field] = doAction1;
                    }
                }
            }

            // check for empty tire fields
            var allTires = vehicle.Tires;

            foreach (var tire in allTires)
            {
                // Tires that are not measured are skipped, so their empty fields never block
                // finishing.
                if (tire.MeasureStatus != EMeasurementStatus.NotMeasured && !CheckMandatoryTireInputs(tire, out var missingTireInputs))
                {
                    foreach (var field in missingTireInputs)
                    {
                        if (field == Data.Properties.Strings.RdksCondition)
                        {
                            missingFields[field] = null;
                        }
                        else if (field == MandatoryFieldHandler.MANDATORY_INPUT_TIRE_SEASON && tire.Season == ETireSeasons.None)
                        {
                            using SeasonSelectionDlg dlg = new();
                            // The season dialog is shown even when showPrompt is false. Cancelling
                            // it returns false right away and skips the rest of the check.
                            if (ShowDialog(dlg) != DialogResult.OK)
                            {
                                return false;
                            }

                            foreach (var t in allTires)
                            {
                                // Only tires without a season are filled, unless OverrideAll is
                                // set. For example, with tires of None, Summer, None and
                                // OverrideAll off, the first and third get the selected season and
                                // the second stays Summer.
                                if (t.Season == ETireSeasons.None || dlg.OverrideAll)
                                {
                                    // Seasons set here are not added to missingFields. Once the
                                    // dialog has set every None season, later tires no longer meet
                                    // the Season == None condition.
                                    t.Season = dlg.TireSeason;
                                }
                            }
                        }
                        else
                        {
                            missingFields[field] = doAction2;
                        }
                    }
                }
            }
        }
        // there are empty fields
        if (missingFields.Count > 0)
        {
            // Callers that only need a yes/no answer get false without any dialog.
            if (!showPrompt)
            {
                return false;
            }

            var missingFieldNames = missingFields.Keys.ToArray();
            // Only one action is passed to the message box: the value of the first dictionary
            // entry. It may be null if that entry is the RDKS condition field.
            var doAction = missingFields.Values.FirstOrDefault();

            if (ShowMissingMandatoryFieldMsg(missingFieldNames, doAction) == UserDialogResult.UserSelectedCancel)
            {
                return false;
            }
        }

        // success
        return true;
    }

    public bool CheckMandatoryVehicleInputs(TireMapProject vehicle, out string[] missingInputs)
    {
        // Thin wrapper so GUI code can reach the static mandatory-field rules through the
        // controller. The out array lists the missing field names.
        return MandatoryFieldHandler.CheckMandatoryVehicleInputs(vehicle, out missingInputs);
    }

    public bool CheckMandatoryTireInputs(TireMap tire, out string[] missingInputs)
    {
        return MandatoryFieldHandler.CheckMandatoryTireInputs(tire, out missingInputs);
    }

    public string[] GetMandatoryTireInputFields()
    {
        return MandatoryFieldHandler.GetAllMandatoryTireInputFields();
    }

    /// <summary>
    /// Adds or removes the mandatory marker on the control's label. The atEnd argument only matters
    /// when adding.
    /// </summary>
    public void SetMandatoryLabelMark(Control control, bool mandatory, bool atEnd = true)
    {
        if (mandatory)
        {
            MandatoryFieldHandler.AddMandatoryLabelMark(control, atEnd);
        }
        else
        {
            MandatoryFieldHandler.RemoveMandatoryField(control);
        }
    }

    /// <summary>
    /// Like SetMandatoryLabelMark, but marks the field by background colour. Removal uses the same
    /// RemoveMandatoryField call in both methods.
    /// </summary>
    public void SetMandatoryTextFieldMarkByBackColor(Control control, bool mandatory)
    {
        if (mandatory)
        {
           MandatoryFieldHandler.AddMandatoryTextFieldMarkByBackColor(control);
        }
        else
        {
            MandatoryFieldHandler.RemoveMandatoryField(control);
        }
    }

    /// <summary>
    /// Every answer except an authorized Ignore returns UserSelectedCancel, including Complete.
    /// Complete runs the action that opens the matching input view, and finishing still stops.
    /// </summary>
    private UserDialogResult ShowMissingMandatoryFieldMsg(IEnumerable<string> fieldNames, Action doAction = null)
    {
        DialogResult dr;

        string fieldNamesString = "";
        if (fieldNames?.Any() == true)
        {
            // Builds one bullet per field, each on its own line. For example, fields "Plate" and
            // "Mileage" give "   • Plate", a newline, "   • Mileage", and a trailing newline. With
            // no fields the list is empty.
            fieldNamesString = "   • ";
            fieldNamesString += string.Join(Environment.NewLine + "   • ", fieldNames);
            fieldNamesString += Environment.NewLine;
        }

        var buttonTexts = new ButtonTexts
        {
            YesText = Strings.Complete,
            NoText = Strings.Ignore
        };
        dr = ShowMessageBox(string.Format(Strings.MandatoryInputsXEmpty, fieldNamesString), Strings.MandatoryInputsEmpty,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, buttonTexts);

        if (dr == DialogResult.Yes)
        {
            doAction?.Invoke();
        }
        else if (dr == DialogResult.No)
        {
            // Ignoring mandatory fields requires the settings password. If that check fails, the
            // result is Cancel, as if the user had not chosen Ignore.
            if (CheckSettingsPassword())
            {
                return UserDialogResult.UserSelectedIgnore;
            }
        }

        return UserDialogResult.UserSelectedCancel;
    }

    /// <summary>
    /// Same dialog flow as ShowMissingMandatoryFieldMsg, but it lists validation messages with
    /// Correction/Ignore buttons and an input-error title.
    /// </summary>
    private UserDialogResult ShowWrongFieldValueMsg(IEnumerable<string> messages, Action doAction = null)
    {
        DialogResult dr;

        string msgs = "";
        if (messages?.Any() == true)
        {
            msgs = "   • ";
            msgs += string.Join(Environment.NewLine + "   • ", messages);
            msgs += Environment.NewLine;
        }
        var buttonTexts = new ButtonTexts
        {
            YesText = Strings.Correction,
            NoText = Strings.Ignore
        };
        dr = ShowMessageBox(string.Format(Strings.InputsWrong_XList, msgs), Strings.InputsWrongTitle,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, buttonTexts);

        if (dr == DialogResult.Yes)
        {
            doAction?.Invoke();
        }
        else if (dr == DialogResult.No)
        {
            if (CheckSettingsPassword())
            {
                return UserDialogResult.UserSelectedIgnore;
            }
        }

        return UserDialogResult.UserSelectedCancel;
    }

    public bool IsProjectCustomFieldMandatory(ICustomProperty customProperty)
    {
        // A null property is passed on as a null name. The lookup then depends on how the
        // mandatory-field collection handles null.
        return IsProjectCustomFieldMandatory(customProperty?.Name);
    }

    public bool IsProjectCustomFieldMandatory(string fieldName)
    {
        return MandatoryCustomProjectFields.Contains(fieldName);
    }

    public bool IsTireCustomFieldMandatory(ICustomProperty customProperty)
    {
        return IsTireCustomFieldMandatory(customProperty?.Name);
    }

    public bool IsTireCustomFieldMandatory(string fieldName)
    {
        return MandatoryCustomTireFields.Contains(fieldName);
    }

    // Vehicle and Tires

    public void UpdateInputFieldsPlausibility()
    {
        // The result stays null when no project is open or the tire-info difference check is
        // turned off. The null is then assigned, clearing any earlier plausibility result.
        InputPlausibilityResult result = null;
        {
            if (controller.Project is not null && Settings.Default.CheckTireInfoDiffers)
            {
                result = InputChecker.CheckTireInfoPlausibility(controller.Project);
            }
        }

        InputFieldsPlausibility = result;
    }

    /// <summary>
    /// Async version of UpdateInputFieldsPlausibility. The property is assigned after the await, on
    /// whatever context the await resumes on.
    /// </summary>
    public async Task UpdateInputFieldsPlausibilityAsync()
    {
        InputPlausibilityResult result = null;
        {
            if (controller.Project is not null && Settings.Default.CheckTireInfoDiffers)
            {
                result = await InputChecker.CheckTireInfoPlausibilityAsync(controller.Project);
            }
        }

        InputFieldsPlausibility = result;
    }

    public void UpdateProjectByAppCustomProperties(bool removeUnnecessaryProps = false)
    {
        UpdateProjectByAppCustomProperties(controller.Project, removeUnnecessaryProps);
    }

    public void UpdateProjectByAppCustomProperties(IMapProject project, bool removeUnnecessaryProps = false)
    {
        // Project-level custom properties are matched against the app's project field definitions.
        // Tire maps use the tire field definitions instead.
        InternUpdateCustomPropertiesByApp(ProjectCustomPropertyFields, project?.CustomProperties, removeUnnecessaryProps);
    }

    public void UpdateAllMapsByAppCustomProperties(bool removeUnnecessaryProps = false)
    {
        UpdateAllMapsByAppCustomProperties(controller.Project, removeUnnecessaryProps);
    }

    public void UpdateAllMapsByAppCustomProperties(IMapProject project, bool removeUnnecessaryProps = false)
    {
        if (project is not null)
        {
            // Every map of the project is updated in ascending order, each against the tire custom
            // field definitions.
            foreach (IBaseMap map in project.GetAllMapsAscending())
            {
                UpdateMapByAppCustomProperties(map, removeUnnecessaryProps);
            }
        }
    }

    public void UpdateMapByAppCustomProperties(IBaseMap map, bool removeUnnecessaryProps = false)
    {
        InternUpdateCustomPropertiesByApp(TireCustomPropertyFields, map?.CustomProperties, removeUnnecessaryProps);
    }

    /// <summary>
    /// Rebuilds the app-defined custom properties in the destination collection. Each source
    /// definition is cloned and its value cleared, then given the destination's existing value of
    /// the same name when one is set. The result is added to the destination. Nothing happens when
    /// either collection is null.
    /// </summary>
    private static void InternUpdateCustomPropertiesByApp(CustomPropertyCollection sourceCollection, CustomPropertyCollection destinationCollection, bool removeUnnecessaryProps)
    {
        if (sourceCollection is not null && destinationCollection is not null)
        {
            // write all custom app properties from the previous collection without value but with new incoming values
            List<CustomPropertyBase> clearedClonedCollection = [];

            foreach (var customProp in sourceCollection)
            {
                // A property is skipped when its clone or its cleared value is not a
                // CustomPropertyBase. It is then neither added nor given a value.
                if (customProp.Clone() is CustomPropertyBase clonedProp && clonedProp.ClearValue() is CustomPropertyBase clearedClonedProp)
                {
                    CustomPropertyBase incomigCustomProp = destinationCollection.GetByName(customProp.Name);

                    if (incomigCustomProp != null && incomigCustomProp.HasValue)
                    {
                        try
                        {
                            // The value is copied as a string. If the incoming value cannot be
                            // parsed into the new definition's type, the failure is logged and the
                            // field stays empty.
                            clearedClonedProp.StringValue = incomigCustomProp.StringValue;
                        }
                        catch (Exception e)
                        {
                            Logger.Log(e, $"Failed to transfer value from app custom field {customProp}.");
                        }
                    }
                    clearedClonedCollection.Add(clearedClonedProp);
                }
            }

            // Adding the rebuilt clones happens before the removal pass below, which keeps each
            // destination item whose name the source holds (the clones are other objects).
            destinationCollection.AddRange(clearedClonedCollection);

            // remove all not needed  custom properties

            if (removeUnnecessaryProps)
            {
                // A snapshot array is taken first, so the destination collection is not changed
                // while it is enumerated. Names the app no longer defines are removed.
                var propsToRemove = destinationCollection.Where(cp => !sourceCollection.Exists(cp.Name)).ToArray();
                foreach (var propToRemove in propsToRemove)
                {
                    destinationCollection.Remove(propToRemove);
                }
            }
        }
    }

    private void SaveDefaultScanSequenceLayout()
    {
        // The setting is written only when the serialized form differs, so unchanged layouts do
        // not modify the stored settings.
        string tmp = CreateLayoutMeasurementSequencesSaveString(controller.DefaultLayoutScanSequenceWays);
        if (tmp != Tirescan.Gui.Properties.MeasurementSettings.Default.MeasurementSequences)
        {
            Tirescan.Gui.Properties.MeasurementSettings.Default.MeasurementSequences = tmp;
        }
    }

    public void AddDefaultScanSequenceLayout(ScanSequenceWay way, TireLayout tireLayout)
    {
        if (tireLayout == null) throw new ArgumentNullException(nameof(tireLayout));

        // An existing entry for the same layout is replaced, and the full dictionary is serialized
        // back to the settings at once.
        controller.DefaultLayoutScanSequenceWays[tireLayout] = way;
        SaveDefaultScanSequenceLayout();
    }

    public bool AddToCurrentCustomSequence(TirePosition tirePosition)
    {
        // Adds to the controller's current scan sequence. If that sequence is null,
        // ArgumentNullException is thrown by the overload.
        return AddToCustomSequence(tirePosition, controller.GetCurrentScanSequence());
    }

    /// <summary>
    /// Returns false only when the user declines to reset. A complete sequence that already
    /// contains the position is cleared without asking, and the position is then added as the new
    /// first entry.
    /// </summary>
    public bool AddToCustomSequence(TirePosition tirePosition, VehicleScanSequence scanSequence)
    {
        if (scanSequence == null) throw new ArgumentNullException(nameof(scanSequence));

        // if position already exists, ask to reset scan sequence
        if (scanSequence.IndexOfCustomScanSequence(tirePosition) > -1)
        {
            // ask before resetting an incomplete scan sequence
            if (!scanSequence.IsCustomSequenceComplete)
            {
                ButtonTexts buttonTexts = new ButtonTexts
                {
                    OkText = Strings.ResetSequence
                };
                var response = ShowMessageBox(string.Format(Strings.PositionXExistsInSequence, Tirescan.Data.Translator.TranslateTirePos(scanSequence.Project, tirePosition)), "",
                               MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, buttonTexts);

                if (response != DialogResult.OK)
                {
                    return false;
                }
            }

            controller.ClearCurrentCustomScanSequence(scanSequence);
        }

        controller.AddToCustomScanSequence(tirePosition, scanSequence);

        return true;
    }

    public void LoadDefaulScanSequenceWays()
    {
        // Replaces the controller's whole dictionary with what the settings string holds. An empty
        // or unreadable string gives an empty dictionary.
        controller.DefaultLayoutScanSequenceWays = GetLayoutMeasurementSequencesFromSaveString(Tirescan.Gui.Properties.MeasurementSettings.Default.MeasurementSequences);
    }

    /// <summary>
    /// Reads XML with a root element holding Sequence elements. Each needs Layout, StartLocation,
    /// Direction (or the older OrderType name) and TwinPriority, and may have a CustomSequence of
    /// TirePos values. A sequence with any required part missing or unparsable is skipped. A later
    /// entry for the same layout overwrites an earlier one.
    /// </summary>
    private static Dictionary<TireLayout, ScanSequenceWay> GetLayoutMeasurementSequencesFromSaveString(string savedSequenceString)
    {
        Dictionary<TireLayout, ScanSequenceWay> result = [];
        System.Xml.Linq.XElement all = null;
        try
        {
            if (!string.IsNullOrEmpty(savedSequenceString))
                all = System.Xml.Linq.XElement.Parse(savedSequenceString);
        }
        catch (System.Xml.XmlException ex)
        {
            // Malformed XML is only logged. The method goes on with a null root and returns an
            // empty dictionary.
            Log("Failed to parse measurement sequence from save string. ERROR: " + ex.Message);
        }

        if (all != null)
        {
            foreach (var sequenceNode in all.Elements("Sequence"))
            {
                var layoutNode = sequenceNode.Element("Layout");
                if (layoutNode != null && layoutNode.HasElements)
                {
                    // The layout text is the first child node of Layout, turned into a string. A
                    // layout that does not parse, or parses to null, drops the whole sequence.
                    if (Tirescan.Data.TireLayout.TryParse(layoutNode.FirstNode.ToString(), out var layout) && layout != null)
                    {
                        var startLocationNode = sequenceNode.Element("StartLocation");
                        if (startLocationNode != null)
                        {
                            // TryParseIfDefined is used for each enum, so a value outside the
                            // enum's defined members drops the sequence.
                            if (startLocationNode.Value.TryParseIfDefined(out ESequenceStartLocation startLocation))
                            {
                                var orderTypeNode = sequenceNode.Element("Direction") ?? sequenceNode.Element("OrderType");
                                if (orderTypeNode != null
                                  && orderTypeNode.Value.TryParseIfDefined(out ESequenceDirection orderType))
                                {
                                    var twinPriorityNode = sequenceNode.Element("TwinPriority");
                                    if (twinPriorityNode != null
                                      && twinPriorityNode.Value.TryParseIfDefined(out ETwinPriority twinPriority))
                                    {
                                        var csNode = sequenceNode.Element("CustomSequence");
                                        List<TirePosition> csList = [];
                                        // A missing CustomSequence element gives an empty custom
                                        // sequence, not a skipped entry.
                                        foreach (var positionNode in csNode?.Elements("TirePos") ?? new System.Xml.Linq.XElement[0])
                                        {
                                            csList.Add(TirePosition.CreateFromPositionString(positionNode.Value));
                                        }
                                        result[layout] = new ScanSequenceWay(orderType, startLocation)
                                        {
                                            TwinPriority = twinPriority,
                                            CustomSequence = csList
                                        };
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    #endregion private methods
    #endregion
}
