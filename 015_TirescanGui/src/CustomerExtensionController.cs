/*
 * Loads customer extensions into their own unloadable assembly context and connects each extension
 * executer to the host through delegates. CustomerExtensionContext resolves an extension's managed
 * and native dependencies from the extension's own location. InitializeCustomerExtension gives the
 * extension the host versions, throws if the extension demands newer ones, and then assigns the
 * callbacks it can use. Those callbacks read project, tire and device data as JSON, log, report
 * errors, run API commands and show dialogs. Tire data passes through ConvertCustomProperties and
 * CreateExtTireRating, which map domain objects to the Ext* transfer types and use -1 for missing
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using Tirescan.Forms;
using ErrorStrings = Tirescan.Gui.Properties.ErrorStrings;

namespace Tirescan.Gui
{
    /// <summary>
    /// Gives each extension a separate load context, so the libraries it ships load from its own
    /// folder instead of the host's.
    /// </summary>
    internal class CustomerExtensionContext : AssemblyLoadContext
    {
        /// <summary>
        /// Built from the extension's main assembly path; it reads the .deps.json beside that
        /// assembly to map dependency names to file paths.
        /// </summary>
        private AssemblyDependencyResolver resolver;

        /// <summary>
        /// Passing true makes the context collectible, so its assemblies can be unloaded once
        /// nothing references them any more.
        /// </summary>
        public CustomerExtensionContext(string extensionPath) : base(true)
        {
            this.resolver = new AssemblyDependencyResolver(extensionPath);
        }
        protected override System.Reflection.Assembly? Load(AssemblyName assemblyName)
        {
            string? assemblyPath = this.resolver.ResolveAssemblyToPath(assemblyName);
            if (assemblyPath != null)
            {
                return LoadFromAssemblyPath(assemblyPath);
            }
            // Returning null hands resolution to the default context, so assemblies shared with
            // the host, such as the extension contract, resolve to the host's copies and their
            // types match on both sides.
            return null;
        }

        protected override nint LoadUnmanagedDll(string unmanagedDllName)
        {
            string? path = this.resolver.ResolveUnmanagedDllToPath(unmanagedDllName);
            if (path != null)
            {
                return LoadUnmanagedDllFromPath(path);
            }
            // IntPtr.Zero tells the runtime to fall back to its default native library probing.
            return IntPtr.Zero;
        }
    }

    internal static class CustomerExtensionController
    {
        /// <summary>
        /// Culture that CreateExtTireRating uses to translate defect captions, ids and notes; it
        /// stays invariant until something sets it.
        /// </summary>
        public static CultureInfo Language { get; set; } = CultureInfo.InvariantCulture;

        public static void InitializeCustomerExtension(CustomerExtensionExecuter extension)
        {
            ArgumentNullException.ThrowIfNull(extension, nameof(extension));
            Controller controller = Controller.Instance;
            GuiController gui = GuiController.Instance;

            //Provide some infos
            extension.TireScanVersion = controller.TireScanVersion;
            // Both versions are set before the checks, so the extension already holds them even
            // when initialization then throws.
            extension.TireScanApiVersion = GuiController.TireScanApiVersion;
            // A null minimum means no requirement; for example, a minimum of 3.0 against a running
            // 2.9 throws with the extension name and both versions.
            if (extension.MinimumTireScanVersion != null && controller.TireScanVersion < extension.MinimumTireScanVersion)
            {
                throw new Exception(string.Format(ErrorStrings.EXTENSION_LOWER_TIRESCAN_VERSION, extension.ExtensionName,
                    extension.MinimumTireScanVersion, controller.TireScanVersion));
            }

            // Checked only after the application version has passed, using the same rule against
            // the API version.
            if (extension.MinimumTireScanApiVersion != null && GuiController.TireScanApiVersion < extension.MinimumTireScanApiVersion)
            {
                throw new Exception(string.Format(ErrorStrings.EXTENSION_LOWER_API_VERSION, extension.ExtensionName,
                    extension.MinimumTireScanApiVersion, GuiController.TireScanApiVersion));
            }

            //SetProjectIdDelegate
            extension.SetIdDelegate = id =>
            {
                // With no open project the id is silently dropped; a failure while setting it is
                // shown to the user and then rethrown to the extension.
                try
                {
                    if (controller?.Project != null)
                    {
                        controller.Project.Id = id;
                    }
                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex.Message, ErrorStrings.ERROR_FROM_CUSTOMER_EXTENSION);
                    throw;
                }
            };

            //ExecuteApiCmdDelegate
            extension.ApiCommandDelegate = apiJson =>
            {
                // Blocks the extension's calling thread until the asynchronous command finishes;
                // an exception from the command arrives wrapped in an AggregateException by Wait.
                Task<bool> task = gui.ExecuteApiCmdAsync(apiJson, null);
                task.Wait();
                return task.Result;
            };

            //ProjectInfoDelegate
            extension.ProjectInfoDelegate = () =>
            {
                // Without an open project the extension receives an empty string, not serialized
                // JSON.
                string data = string.Empty;
                IMapProject? project = controller.Project;
                if (project != null)
                {
                    // Vehicle fields exist only on TireMapProject; for other project types they
                    // stay null and Mileage becomes -1.
                    TireMapProject? nativeProject = project as TireMapProject;

                    ExtProjectInfos projectInfo = new ExtProjectInfos()
                    {
                        ProjectType = project.ProjectType,
                        ProjectUid = project.Uid,
                        ProjectId = project.Id,
                        CreateDate = project.Date,
                        Vin = nativeProject?.VIN,
                        VehicleManufacturer = nativeProject?.VehicleManufacturer,
                        VehicleModel = nativeProject?.VehicleModel,
                        LicensePlate = nativeProject?.LicensePlate,
                        Mileage = nativeProject?.Mileage ?? -1,
                        Comment = project.Comment,
                        CustomProperties = ConvertCustomProperties(project.CustomProperties),
                    };
                    // Serialized with the extension's own serializer, so the format is whatever
                    // the extension defines; a null result becomes an empty string.
                    data = extension.SerializeObjectToJsonString(projectInfo) ?? string.Empty;
                }
                return data;
            };

            //TiresInfoDelegate
            extension.TiresInfoDelegate = () =>
            {
                List<ExtTireInfos> tiresList = new List<ExtTireInfos>();
                string data = string.Empty;
                // When the project is not a TireMapProject or has no tires, the loop is skipped
                // and an empty array is serialized, unlike ProjectInfoDelegate, which returns an
                // empty string.
                TireMapProject? project = controller.Project as TireMapProject;
                if (project?.Tires != null)
                {
                    foreach (TireMap tire in project.Tires)
                    {
                        // The position is translated to its standardized name, a NaN pressure
                        // becomes -1, and the rating is built in the current Language.
                        ExtTireInfos tireInfo = new ExtTireInfos()
                        {
                            ArticleID = tire.ArticleId,
                            Pos = LANNELIO.Translator.TranslateTirePosStandardized(tire.GetLocation()),
                            Manufacturer = tire.Manufacturer,
                            Model = tire.Model,
                            Size = tire.TireSize,
                            LoadIndex = tire.LoadIndex,
                            SpeedIndex = tire.SpeedIndex,
                            Season = tire.Season.ToString(),
                            Dot = tire.Dot,
                            Pressure = !float.IsNaN(tire.Pressure) ? tire.Pressure : -1,
                            RimType = tire.RimType.ToString(),
                            AdditionalLabels = tire.AdditionalLabels,
                            Comment = tire.Comment,
                            CustomProperties = ConvertCustomProperties(tire.CustomProperties),
                            TireRating = CreateExtTireRating(tire, Language),
                        };
                        tiresList.Add(tireInfo);
                    }
                }
                return extension.SerializeObjectToJsonString(tiresList.ToArray()) ?? string.Empty;
            };

            //DeviceInfoDelegate
            extension.DeviceInfoDelegate = () => 
            {
                string data = string.Empty;
                // Without a connected device an empty string is returned.
                LANNELIO.Devices.Device? device = controller.GetDevice();
                if (device != null)
                {
                    // Uses System.Text.Json directly instead of the extension's serializer;
                    // firmware and hardware versions are sent as their ToString text.
                    data = JsonSerializer.Serialize(new { device.ProductType, device.Name, device.Serialnumber, FmVersion = device.FmVersion.ToString(), HwVersion = device.HwVersion.ToString() });
                }
                return data;
            };

            //IsProjectCompletedDelegate
            extension.IsProjectCompletedDelegate = () => gui.IsProjectFinishedOrUntouched;

            //LogDelegate
            extension.LogDelegate = logText =>
            {
                // Empty or whitespace-only text is dropped without logging.
                if (!string.IsNullOrWhiteSpace(logText))
                {
                    GuiController.Log(logText);
                }
            };

            //Log2Delegate
            extension.Log2Delegate = (logText,logLevel) =>
            {
                if (!string.IsNullOrWhiteSpace(logText))
                {
                    // The integer level is cast straight to the host log type, so the extension
                    // must pass that enum's numeric values.
                    GuiController.Log(logText, (LANNELIO.ELogType)logLevel);
                }
            };

            //ErrorDelegate
            extension.ErrorDelegate = error =>
            {
                // A null error is ignored, so no dialog appears.
                if (error != null)
                {
                    GuiController.HandleErrors(error, ErrorStrings.ERROR_FROM_CUSTOMER_EXTENSION);
                }
            };

            //ErrorExtendedDelegate
            extension.ErrorExtendedDelegate = (error, title, buttons, icon) =>
            {
                // With a null error no dialog is shown and 0 is returned, a value that matches no
                // button.
                if (error == null)
                {
                    return 0;
                }
                // A null or empty title falls back to the generic extension error caption.
                if (string.IsNullOrEmpty(title))
                {
                    title = ErrorStrings.ERROR_FROM_CUSTOMER_EXTENSION;
                }
                // Button and icon integers are cast to the WinForms enums, and the chosen
                // DialogResult returns as an int, for example OK as 1 and Cancel as 2.
                return (int)GuiController.HandleErrors(error, title, string.Empty, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
            };

            extension.InvokeOnGuiThreadDelegate = action =>
            {
                if (action == null)
                {
                    return;
                }
                // Calls from a background thread are marshalled to the GUI thread; on the GUI
                // thread the action runs inline.
                if (gui.InvokeRequired)
                {
                    gui.InvokeOnGuiThread(action);
                }
                else
                {
                    action();
                }
            };

            //OpenTireScanSettingsExtensionTapPageDelegate
            extension.OpenTireScanSettingsExtensionTapPageDelegate = () =>
            {
                // Opens the settings dialog with the extensions tab preselected.
                gui.ShowSettingsDlg(ESettingsTabs.ExtensionsGroup);
            };

            //ShowMessageBoxDelegate
            extension.ShowMessageBoxDelegate = (message, caption, buttons, icon) =>
            {
                // The integers are cast to the WinForms enums, and the clicked DialogResult is
                // returned as an int.
                return (int)GuiController.ShowMessageBox(message, caption, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
            };

            //ShowProgressDialogDelegate
            extension.ShowProgressDialogDelegate = async (text, action) =>
            {
                // The outer lambda awaits nothing, so its task completes when
                // InvokeOnGuiThreadOnlyIfRequired returns; errors caught inside are reported and
                // never reach the extension.
                gui.InvokeOnGuiThreadOnlyIfRequired(async () => 
                {
                    try
                    {
                        // The action receives the status token's CancellationToken, so it can
                        // observe cancellation raised through this status.
                        StatusToken status = new StatusToken(text);
                        await WaitingForm.StartShowDialog(status, () => action(status.CancellationToken), gui.MainForm);
                    }
                    catch (Exception ex)
                    {                    
                        // Exceptions from the dialog or from the extension's action are shown as
                        // extension errors and swallowed.
                        GuiController.HandleErrors(ex, ErrorStrings.ERROR_FROM_CUSTOMER_EXTENSION);
                    }
                });
            };

            //ShowAwaitableProgressDialogDelegate
            extension.ShowAwaitableProgressDialogDelegate = async (text, action) =>
            {
                // Same dispatch as ShowProgressDialogDelegate, but the action returns a task.
                gui.InvokeOnGuiThreadOnlyIfRequired(async () => 
                {
                    try
                    {
                        StatusToken status = new StatusToken(text);
                        // The returned task is awaited inside the dialog's work lambda, so the
                        // dialog covers the whole asynchronous operation.
                        await WaitingForm.StartShowDialog(status, async () => await action(status.CancellationToken), gui.MainForm);
                    }
                    catch (Exception ex)
                    {                    
                        GuiController.HandleErrors(ex, ErrorStrings.ERROR_FROM_CUSTOMER_EXTENSION);
                    }
                });
            };
        }

        /// <summary>
        /// Tells the nullability analysis that a non-null collection always yields a non-null
        /// array.
        /// </summary>
        [return: NotNullIfNotNull(nameof(customProperties))]
        private static ExtCustomProperty[]? ConvertCustomProperties(global::Tirescan.Data.CustomPropertyCollection? customProperties)
        {
            // A null collection maps to null; an empty collection maps to an empty array.
            if (customProperties == null)
            {
                return null;
            }
            List<ExtCustomProperty> propertyList = new List<ExtCustomProperty>();
            foreach (CustomPropertyBase property in customProperties)
            {
                ExtCustomProperty extProperty = new ExtCustomProperty()
                {
                    Name = property.Name,
                    FieldType = GetCustomPropertyType(property),
                    DisplayName = property.DisplayName,
                    StringValue = property.StringValue,
                };
                propertyList.Add(extProperty);
            }
            return propertyList.ToArray();
        }

        /// <summary>
        /// The checks run in order and the first match wins; any type not listed maps to Unknown.
        /// </summary>
        public static EExtCustomFieldType GetCustomPropertyType(CustomPropertyBase customProperty)
        {
            if (customProperty is CustomCheckProperty)
            {
                return EExtCustomFieldType.Check;
            }
            else if (customProperty is CustomSynchronizedDropDownProperty || customProperty is CustomDropDownProperty)
            {
                return EExtCustomFieldType.DropDown;
            }
            else if (customProperty is CustomNumberProperty)
            {
                return EExtCustomFieldType.Number;
            }
            else if (customProperty is CustomTextProperty)
            {
                return EExtCustomFieldType.Text;
            }
            return EExtCustomFieldType.Unknown;
        }

        

        /// <summary>
        /// A null tire returns null; any other tire always yields a rating.
        /// </summary>
        [return: NotNullIfNotNull(nameof(tire))]
        private static ExtTireRating? CreateExtTireRating(BaseTireMap? tire, CultureInfo language)
        {
            if (tire == null)
            {
                return null;
            }

            // May be null; every sector then reports Value -1, Disabled false and Manually false.
            SectorsMeasurePoint? tread = tire.GetTreadDepths();
            //Create additional defect text
            List<ExtAdditionalDefect> additionalDefectList = new List<ExtAdditionalDefect>();

            // Only rated entries can become defects; the lazy query runs twice, once in Any and
            // once in foreach.
            IEnumerable<IRating> notRatedRatings = tire.Rating.GetAllRatings().Where(r => r.RatingLevel != ERatingLevel.NotRated);
            if (notRatedRatings.Any())
            {
                foreach (IRating rating in notRatedRatings)
                {
                    // A visual inspection always becomes a defect with a translated caption, id
                    // and note, even when it has no note text.
                    if (rating is VisualInspection visualInspection)
                    {
                        ExtAdditionalDefect defect = new ExtAdditionalDefect()
                        {
                            Type = EExtAdditionalDefectType.VisualInspection,
                            Caption = LANNELIO.TranslationTableHandler.Default.Translate(visualInspection.CreateDisplayName(language), language),
                            InternID = LANNELIO.TranslationTableHandler.Default.Translate(visualInspection.InternID, language),
                            RatingLevel = visualInspection.RatingLevel,
                            Note = LANNELIO.TranslationTableHandler.Default.Translate(visualInspection.Note.InfoText?.GetText(language), language),
                        };
                        additionalDefectList.Add(defect);
                    }
                    else
                    {
                        // Any other rating contributes a Comment defect only when it carries note
                        // text.
                        if (rating.RatingLevel != ERatingLevel.NotRated && rating.Note.HasInfoText)
                        {
                            ExtAdditionalDefect defect = new ExtAdditionalDefect()
                            {
                                Type = EExtAdditionalDefectType.Comment,
                                RatingLevel = rating.RatingLevel,
                                Note = LANNELIO.TranslationTableHandler.Default.Translate(rating.Note.InfoText?.GetText(language), language),
                            };
                            additionalDefectList.Add(defect);
                        }
                    }
                }
            }

#pragma warning disable IDE0017 // Use object initializers
            // Filled property by property, with the object-initializer suggestion suppressed for
            // this block.
            ExtTireRating tireRating = new ExtTireRating();
            // Each of the five sectors uses the same rules: Value is the result rounded with
            // GetRoundedValue(1), or -1 when there is no tread or result. Disabled is true only
            // for a sector that is explicitly disabled, and Manually is true only for manual
            // calculation.
            tireRating.TreadDepths = new ExtTreadDepths()
            {
                InnerShoulder = new ExtTreadDepth()
                {
                    Value = tread?.Sectors.InnerShoulderSector.Result?.GetRoundedValue(1) ?? -1,
                    Disabled = tread?.Sectors.InnerShoulderSector.Enabled == false,
                    Manually = tread != null ? tread.Sectors.InnerShoulderSector.CalcMode == ECalcType.Manually : false,
                },
                InnerTread = new ExtTreadDepth()
                {
                    Value = tread?.Sectors.InnerTreadSector.Result?.GetRoundedValue(1) ?? -1,
                    Disabled = tread?.Sectors.InnerTreadSector.Enabled == false,
                    Manually = tread != null ? tread.Sectors.InnerTreadSector.CalcMode == ECalcType.Manually : false,
                },
                CenterTread = new ExtTreadDepth()
                {
                    Value = tread?.Sectors.CenterTreadSector.Result?.GetRoundedValue(1) ?? -1,
                    Disabled = tread?.Sectors.CenterTreadSector.Enabled == false,
                    Manually = tread != null ? tread.Sectors.CenterTreadSector.CalcMode == ECalcType.Manually : false,
                },
                OuterTread = new ExtTreadDepth()
                {
                    Value = tread?.Sectors.OuterTreadSector.Result?.GetRoundedValue(1) ?? -1,
                    Disabled = tread?.Sectors.OuterTreadSector.Enabled == false,
                    Manually = tread != null ? tread.Sectors.OuterTreadSector.CalcMode == ECalcType.Manually : false,
                },
                OuterShoulder = new ExtTreadDepth()
                {
                    Value = tread?.Sectors.OuterShoulderSector.Result?.GetRoundedValue(1) ?? -1,
                    Disabled = tread?.Sectors.OuterShoulderSector.Enabled == false,
                    Manually = tread != null ? tread.Sectors.OuterShoulderSector.CalcMode == ECalcType.Manually : false,
                }
            };
            tireRating.RatingLevel = tire.Rating.GeneralRatingLevel;
            // Overall tread and shoulder depths are rounded with the same one-decimal argument as
            // the sector values.
            tireRating.TreadDepth = MeasureResultHelper.GetRoundedValue(tire.Rating.TreadDepthValue, 1);
            tireRating.ShoulderDepth = MeasureResultHelper.GetRoundedValue(tire.Rating.ShoulderDepthValue, 1);
            tireRating.WearPattern = tire.Rating.WearRating.WearPattern;
            tireRating.WearRatingLevel = tire.Rating.WearRating.RatingLevel;

            // An empty list yields an empty array, never null.
            tireRating.AdditionalDefects = additionalDefectList.ToArray();
#pragma warning restore IDE0017 // Use object initializers

            return tireRating;
        }


    }
}
