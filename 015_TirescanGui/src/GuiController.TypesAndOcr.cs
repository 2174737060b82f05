/*
 * Holds the OCR and hardware part of the GUI controller, along with enums and a small API result
 * type that the controller uses. GrabPhotoAndShowOcrCheckAsync checks the license, settles any
 * existing OCR result, picks or grabs a photo, runs recognition behind a waiting dialog and passes
 * the result to HandleOcrResult. ApplyOcrResultDirectlyToTires copies a recognized result onto one
 * or more tires according to the overwrite choice, and re-rates tires whose date code changed. The
 * OCR work itself is delegated to the controller field.
 */
using System.Threading;
using Form = System.Windows.Forms.Form;
using System.Runtime.CompilerServices;
using System.Configuration;
using System.Text.Json.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using LANNELIO;
using LANNELIO.Devices;
using Newtonsoft.Json.Linq;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;

namespace Tirescan.Gui
{
    public sealed partial class GuiController : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Built once at type load from the program-data path; the trailing separator lets callers
        /// append a file name directly, as in ORDER_LIST_DIR + name.
        /// </summary>
        public static readonly string ORDER_LIST_DIR = Path.Combine(ApplicationPaths.GetProgramDataPath(false, true), "Orderlist") + Path.DirectorySeparatorChar;


        /// <summary>
        /// Decides what ApplyOcrResultDirectlyToTires does with a target tire, other than the
        /// source, that already has an OCR result: Ask shows a yes/no box for each such tire,
        /// NotOverwrite skips it, and OverwriteAll applies the result without asking.
        /// </summary>
        public enum EOcrOverwrite { Ask, OverwriteAll, NotOverwrite };

        /// <summary>
        /// The values are powers of two so that several reasons fit in one value; for example
        /// IdMissing | UnplausibleMeasurements is 5, and None (0) means no flag is set.
        /// </summary>
        [Flags]
        public enum EFinishingPrevents
        {
            None = 0,
            IdMissing = 1,
            NotAllTiresCompleted = 2,
            UnplausibleMeasurements = 4,
            UnplausibleTireInfos = 8,
        }

        /// <summary>
        /// Continue is the zero value, so Abort | ToPostProcess is 3, and HasFlag(Continue) is true
        /// for every value because its bit pattern is empty.
        /// </summary>
        [Flags]
        public enum EFinishDecissions
        {
            Continue = 0,
            Abort = 1,
            ToPostProcess = 2
        }

        private enum FinishAction
        {
            Export,
            PostProcess
        }


        #region fields/properties        
        public static bool IsInitialised { get; private set; } = false;       
        private static List<ApplicationSettingsBase> settingsList = new();
        public static bool ApplicationForceClosing { get; private set; } = false;
        private static Dictionary<ApplicationSettingsBase, bool> settingChangedList = new Dictionary<ApplicationSettingsBase, bool>();

        /// <summary>
        /// Pairs a success flag with an optional JSON payload. CreateUnsuccessfulResult always
        /// leaves Result null, and a successful result also carries null when no answer is passed.
        /// </summary>
        public class ApiResult
        {
            public bool Success { get; }
            public JObject Result { get; }
            public ApiResult(bool success, JObject result)
            {
                Success = success;
                Result = result;
            }

            public static ApiResult CreateSuccessfulResult(JObject answer = null)
            {
                return new ApiResult(true, answer);
            }


            public static ApiResult CreateUnsuccessfulResult()
            {
                return new ApiResult(false, null);
            }
        }
        #endregion fields/properties


        #region public methods

        #region ocr
        /// <summary>
        /// Copies one OCR result onto each given tire; a null result does nothing and null entries
        /// in tires are skipped. If the result names a tire article, that article replaces the
        /// individual fields. Otherwise each field is taken from a label with valid status, or
        /// cleared when its label is marked as mistakenly detected and still equals the tire's
        /// value. The result is marked as applied before any tire is touched, even when tires is
        /// null.
        /// </summary>
        public void ApplyOcrResultDirectlyToTires(TireMapOcrResult tireMapOcrResult, IEnumerable<TireMap> tires, EOcrOverwrite overwriting, bool applyDotToAll)
        {
            if (tireMapOcrResult == null)
            {
                return;
            }
            tireMapOcrResult.AlreadyApplied = true;
            if (tires != null)
            {
                TireOcrResult ocrResult = tireMapOcrResult;
                foreach (TireMap tire in tires)
                {
                    if (tire == null)
                    {
                        continue;
                    }

                    // The source tire is never asked about; other tires are checked only when they
                    // already hold an OCR result.
                    if (tire != tireMapOcrResult.SourceTire && controller.GetTireOcrResult(tire, true) != null)
                    {
                        if (overwriting == EOcrOverwrite.Ask)
                        {
                            // The buttons are relabelled so that No means overwrite; any answer
                            // other than No leaves this tire unchanged.
                            var answer = ShowMessageBox(
                                string.Format(Strings.OcrTireXAlreadyRecognized, tire.GetLocationString()),
                                Strings.OcrTireXAlreadyRecognizedTitle,
                                System.Windows.Forms.MessageBoxButtons.YesNo,
                                System.Windows.Forms.MessageBoxIcon.Question,
                                new ButtonTexts()
                                {
                                    NoText = Strings.Override,
                                    YesText = Strings.NotOverride,
                                });

                            if (answer != System.Windows.Forms.DialogResult.No)
                            {
                                continue;
                            }
                        }
                        else if (overwriting == EOcrOverwrite.NotOverwrite)
                        {
                            continue;
                        }
                    }

                    if (tireMapOcrResult.TireArticle is not null)
                    {
                        SetArticleToTire(tireMapOcrResult.TireArticle, tire);
                    }
                    else
                    {
                        // The article link is cleared, so the tire is described only by the
                        // recognized fields below.
                        tire.ArticleId = null;

                        if (CheckOcrElementValidity(ocrResult.Manufacturer))
                        {
                            tire.Manufacturer = ocrResult.Manufacturer.Text;
                        }
                        else if (ocrResult.Manufacturer.IsMistakenlyDetected && ocrResult.Manufacturer.Text == tire.Manufacturer)
                        {
                            tire.Manufacturer = null;
                        }

                        if (CheckOcrElementValidity(ocrResult.Model))
                        {
                            tire.Model = ocrResult.Model.Text;
                        }
                        else if (ocrResult.Model.IsMistakenlyDetected && ocrResult.Model.Text == tire.Model)
                        {
                            tire.Model = null;
                        }

                        if (CheckOcrElementValidity(ocrResult.TireSize))
                        {
                            tire.TireSize = ocrResult.TireSize.Text;
                        }
                        else if (ocrResult.TireSize.IsMistakenlyDetected && ocrResult.TireSize.Text == tire.TireSize)
                        {
                            tire.TireSize = null;
                        }

                        if (CheckOcrElementValidity(ocrResult.LoadIndex))
                        {
                            tire.LoadIndex = ocrResult.LoadIndex.Text;
                        }
                        else if (ocrResult.LoadIndex.IsMistakenlyDetected && ocrResult.LoadIndex.Text == tire.LoadIndex)
                        {
                            tire.LoadIndex = null;
                        }

                        if (CheckOcrElementValidity(ocrResult.SpeedIndex))
                        {
                            tire.SpeedIndex = ocrResult.SpeedIndex.Text;
                        }
                        else if (ocrResult.SpeedIndex.IsMistakenlyDetected && ocrResult.SpeedIndex.Text == tire.SpeedIndex)
                        {
                            tire.SpeedIndex = null;
                        }

                    }

                    // Dot-Code
                    string newDot = tire.Dot;
                    // With applyDotToAll, every tire takes the date code. Otherwise only the source
                    // tire takes it. In both cases only when the label is valid.
                    if (CheckOcrElementValidity(ocrResult.Dot) && (applyDotToAll || tireMapOcrResult.SourceTire == tire))
                    {
                        newDot = ocrResult.Dot.Text;
                    }
                    else if (ocrResult.Dot != null && ocrResult.Dot.IsMistakenlyDetected && ocrResult.Dot.Text == tire.Dot)
                    {
                        newDot = null;
                    }
                    // Only a changed date code triggers re-rating; applying the same code again
                    // leaves toReRate false.
                    bool toReRate = false;
                    if (newDot != tire.Dot)
                    {
                        tire.Dot = newDot;
                        toReRate = true;
                    }

                    // Season
                    if (CheckOcrElementValidity(ocrResult.Season))
                    {
                        var seasonAsTireSeason = TireMapOcrResult.ConvertOcrSeasonToTireSeason(ocrResult.Season.Text);
                        // Season text that does not map to a known season is ignored, so it never
                        // replaces a season that is already set.
                        if (seasonAsTireSeason is not ETireSeasons.INVALID)
                        {
                            tire.Season = seasonAsTireSeason;
                        }
                    }

                    // Addition information 
                    List<OcrLabel> additonalLabels = ocrResult.Features?.ToList();
                    if (additonalLabels != null && additonalLabels.Any())
                    {
                        List<string> originalEquipmentLabels = new List<string>();
                        OcrLabel[] sourceLabels = additonalLabels.ToArray();
                        foreach (OcrLabel oleLabel in sourceLabels)
                        {
                            // Label types handled above are skipped, and flag labels set or clear
                            // a boolean. Original-equipment texts are gathered and added in one
                            // call after the loop, while their removals take effect at once. Any
                            // other type adds or removes a free-text label.
                            switch (oleLabel.Type)
                            {
                                case EOcrLabelType.TireSize:
                                case EOcrLabelType.QualityGrading:
                                case EOcrLabelType.VISUAL_INSPECTION_NOT_UNIFORMITY:
                                case EOcrLabelType.VISUAL_INSPECTION_RIM_DAMAGED:
                                    // skip, will be set with informations above
                                    break;

                                case EOcrLabelType.RunFlat:
                                    if (CheckOcrElementValidity(oleLabel))
                                    {
                                        tire.HasRunFlat = true;
                                    }
                                    else if (oleLabel.IsMistakenlyDetected)
                                    {
                                        tire.HasRunFlat = false;
                                    }
                                    break;

                                case EOcrLabelType.InTire:
                                    if (CheckOcrElementValidity(oleLabel))
                                    {
                                        tire.HasSealInside = true;
                                    }
                                    else if (oleLabel.IsMistakenlyDetected)
                                    {
                                        tire.HasSealInside = false;
                                    }
                                    break;

                                case EOcrLabelType.NoiseCancelling:
                                    if (CheckOcrElementValidity(oleLabel))
                                    {
                                        tire.HasNoiseCancelling = true;
                                    }
                                    else if (oleLabel.IsMistakenlyDetected)
                                    {
                                        tire.HasNoiseCancelling = false;
                                    }
                                    break;

                                case EOcrLabelType.OriginalEquipment:
                                    if (CheckOcrElementValidity(oleLabel))
                                    {
                                        originalEquipmentLabels.Add(oleLabel.Text);
                                    }
                                    else if (oleLabel.IsMistakenlyDetected && tire.OriginalEquipmentLabels.Contains(oleLabel.Text))
                                    {
                                        tire.RemoveOriginalEquipmentLabel(oleLabel.Text);
                                    }
                                    break;

                                default:
                                    if (CheckOcrElementValidity(oleLabel))
                                    {
                                        tire.AddAdditionalLabel(oleLabel.Text);
                                    }
                                    else if (oleLabel.IsMistakenlyDetected)
                                    {
                                        tire.RemoveAdditionalLabel(oleLabel.Text);
                                    }
                                    break;
                            }
                        }

                        if (originalEquipmentLabels.Count > 0)
                        {
                            tire.AddOriginalEquipmentLabels(originalEquipmentLabels);
                        }
                    }

                    // Rating runs on a thread-pool task that is not awaited, so this method
                    // returns before the rating finishes; an exception from it is logged rather
                    // than passed on.
                    if (toReRate)
                    {
                        Task.Run(() =>
                        {
                            try
                            {
                                this.controller.RateTire(tire, true);
                            }
                            catch (Exception e)
                            {
                                Logger.Log(e, "Failed to rate tire " + tire.GetLocationString(true) + ".", ELogType.ERROR);
                            }
                        });
                    }
                }
            }
            // The result is recorded with the controller only against its source tire, not against
            // each tire it was applied to.
            if (tireMapOcrResult.SourceTire != null)
            {
                controller.AddOcrResult(tireMapOcrResult, tireMapOcrResult.SourceTire);
            }
        }


        /// <summary>
        /// Without a license OCR token, no request is made and an empty OcrUses is returned; a null
        /// license controller or license takes the same path.
        /// </summary>
        public async Task<OcrUses> GetOcrUseCounterAsync()
        {
            string ocrToken = licenseController?.License?.OcrToken;
            if (string.IsNullOrEmpty(ocrToken))
            {
                return new OcrUses();
            }
            OcrUses ocrUses = await this.controller.GetOcrUseCounterAsync(ocrToken);

            return ocrUses;
        }


        /// <summary>
        /// A null result yields NOT_RECOGNIZED; otherwise the rate is computed against the
        /// OcrMinPlausibility threshold.
        /// </summary>
        public RecognitionRate GetTotalRecognitionRate(TireOcrResult ocrResult)
        {
            return ocrResult?.GetTotalRecognitionRate(OcrMinPlausibility) ?? RecognitionRate.NOT_RECOGNIZED;
        }

        /// <summary>
        /// Returns an empty array rather than null when the result or its label list is null, so
        /// callers can iterate directly.
        /// </summary>
        public OcrLabel[] GetLabelsWithLowPlausibilityOrNotFound(TireOcrResult ocrResult)
        {
            return ocrResult?.GetLabelsWithLowPlausibilityOrNotFound(OcrMinPlausibility)?.ToArray() ?? Array.Empty<OcrLabel>();
        }

        /// <returns>true, wenn OcrLabel erkannt wurde (auch wenn weniger als Mindestplausibilität) und nicht manuell als falsch erkannt markert wurde</returns>
        private bool CheckOcrElementValidity(OcrLabel ocrElement)
        {
            // A null label counts as invalid.
            return ocrElement?.HasValidStatus ?? false;
        }



        /// <summary>
        /// Nothing is saved when the OCR license check fails.
        /// </summary>
        public async Task SaveOcrLabelListAsync(string filepath)
        {
            if (!CheckOcrLicenseState(true))
            {
                return;
            }
            await this.controller.SaveOcrLabelListAsync(filepath);

        }


        #endregion ocr



        #region hardware
        /// <summary>
        /// A modal dialog is disposed here once it closes; a non-modal form stays open and is not
        /// disposed by this method. In both cases MainForm is passed as the owner.
        /// </summary>
        public void ShowLightingSettingsDlg(ITireCameraLightingDevice device, bool modal, Form owner)
        {
            ArgumentNullException.ThrowIfNull(device, nameof(device));

            var lightingForm = new LightingSettingsDlg
            {
                LightingDevice = device,
            };
            if (modal)
            {
                ShowDialog(lightingForm, this.MainForm);
                lightingForm.Dispose();
            }
            else
            {
                ShowForm(lightingForm, this.MainForm);
            }
        }
        #endregion



        /// <summary>
        /// Starts the program at TeamViewerPath through the shell and waits until its UI is idle.
        /// The idle wait is skipped when Start returns null. It then waits four more seconds, and
        /// cancelling the token ends that wait with an OperationCanceledException.
        /// </summary>
        public static async Task OpenTeamViewerAsync(CancellationToken cancellation = default)
        {
            ProcessStartInfo info = new ProcessStartInfo(TeamViewerPath);
            info.UseShellExecute = true;
            var process = Process.Start(info);
            process?.WaitForInputIdle();
            await Task.Delay(4000, cancellation);
        }



        #region event handling

        #region tire camera
        /// <summary>
        /// <para>Shows a GUI-dialog, in which the operator has to confirm the tire-photo that was grabbed for ocr.</para>
        /// <para>If the dialog is cancelled, the creation of the ocr-result is cancelled</para>
        /// <para> * If only a single photo is passed, no confirmation-dialog is shown.</para>
        /// <para> * If no photo is passed (photo==null or wasnt found), the dialog to confirm a photo is shown as well.</para>
        /// </summary>
        /// <param name="tire">The tire to grab a photo from (if an area is marked) and get the ocr-result from</param>
        /// <param name="forceConfirmPhoto">If true and if only ONE picture was passed, the dialog for confirming a picture is still shown</param>
        /// <param name="ignoreExistingOcrResult">
        /// true: the OCR is done, no matter if the tire already has an ocr-3result<br />
        /// false: the OCR is done only, if the tire has no ocr-3result with SourceImageSource==Investigation yet<br />
        /// In case the tire already has an ocr-3result, the operator may decided if he wants to edit the old one OR overwrite it with a new one
        /// </param>
        /// <returns>true, if OCR is done and its result shall be used, false if any canceling action happened</returns>
        /// <summary>
        /// Starts the OCR of a tire from its tire box; see <see cref="GrabPhotoAndShowOcrCheckAsync"/>.
        /// </summary>
        public Task<bool> ShowStartOcrDlg(TireMap tire, bool ignoreExistingOcrResult = false, bool forceConfirmPhoto = false, EOcrOverwrite overwriting = EOcrOverwrite.Ask)
            => GrabPhotoAndShowOcrCheckAsync(tire, ignoreExistingOcrResult, overwriting, forceConfirmPhoto);

        /// <summary>
        /// Returns true only when OCR produced a result and HandleOcrResult accepted it. The steps
        /// run in this order: license and null checks, the choice between editing an existing
        /// result and making a new one, photo choice and confirmation, then recognition. A
        /// cancellation exception from any step returns false instead of propagating.
        /// </summary>
        public async Task<bool> GrabPhotoAndShowOcrCheckAsync(TireMap tire, bool ignoreExistingOcrResult, EOcrOverwrite overwriting, bool forceConfirmPhoto = false)
        {
            if (!CheckOcrLicenseState(true))
            {
                return false;
            }
            if (tire == null)
            {
                return false;
            }

            // Yes edits the existing result in the check dialog and ends this call with false. No
            // goes on to a new recognition, and Cancel ends with false.
            if (!ignoreExistingOcrResult && Controller.Instance.GetTireOcrResult(tire) != null)
            {
                var answer = ShowMessageBox(
                    string.Format(Strings.OcrEditOrNew, Tirescan.Data.Translator.TranslateTirePos(tire)),
                    Strings.OcrAlreadyAvailable,
                    System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                    System.Windows.Forms.MessageBoxIcon.Question,
                    new ButtonTexts { YesText = Strings.Edit, NoText = Strings.New });
                if (answer == System.Windows.Forms.DialogResult.Yes)
                {
                    ShowOcrCheckDlg(tire, true, overwriting);
                    return false;
                }
                if (answer == System.Windows.Forms.DialogResult.Cancel)
                {
                    return false;
                }
            }

            bool aborted = false;

            try
            {

                TireScanPhoto photo = null;

                // With no picture, one is grabbed first; with exactly one, it is used. With
                // several, photo stays null, which forces the confirmation dialog below to start
                // at index 0.
                if (tire.Pictures.Count == 0)
                {
                    photo = await ShowGrabTirePhotoDlg(tire, 1000, -1);
                    if (photo == null)
                    {
                        return false;
                    }
                }
                else if (tire.Pictures.Count == 1)
                {
                    photo = tire.Pictures.First();
                }


                // Confirmation is shown when no photo was chosen, when the caller forces it, or
                // when the OcrConfirmPhoto setting is on.
                if (photo == null || forceConfirmPhoto || Properties.Settings.Default.OcrConfirmPhoto)
                {
                    var photoIdx = photo == null ? 0 : tire.Pictures.IndexOf(photo);

                    // A negative index means the chosen photo is not in tire.Pictures, so there is
                    // nothing to confirm.
                    if (photoIdx < 0)
                    {
                        aborted = true;
                        return false;
                    }

                    photoIdx = this.ConfirmOcrPhoto(tire, photoIdx);
                    if (photoIdx < 0)
                    {
                        aborted = true;
                        return false;
                    }

                    photo = tire.Pictures[photoIdx];
                }

                TireMapOcrResult result = null;
                StatusToken ocrStatusToken = new StatusToken(Strings.OcrRecognizing);

                // try ocr-able photo (rectangle or polygon)
                await WaitingForm.StartShowDialog(ocrStatusToken, () =>
                {
                    var waitTask = this.StartOcrOnTireAsync(tire, photo, ocrStatusToken.CancellationToken);
                    while (!waitTask.Wait(200))
                    {

                        if (ocrStatusToken.IsCancellationRequested)
                        {
                            aborted = true;
                            return;
                        }
                    }
                    result = waitTask.Result;
                }, this.MainForm);
                // A missing result counts as an abort even when no cancel was requested.
                aborted |= result == null;

                if (result != null)
                {


                    // HandleOcrResult decides whether the result is used; only then is the
                    // customer extension notified, if one is set.
                    if (this.HandleOcrResult(result, overwriting))
                    {
                        CustomerExtension?.OnOcrFinished(result);
                        return true;
                    }

                    aborted = true;
                }


            }
            catch (Exception ex) when (ex.IsOperationCanceledException())
            {
                return false;
            }

            // Reached when OCR returned no result or the result was declined, which returns false.
            return !aborted;
        }
        #endregion tire camera

        #endregion event handling

        #endregion public methods

    }
}
