/*
 * Marks form controls as mandatory and checks vehicle projects and tires for missing mandatory
 * inputs. Each mark is a MandatoryField in mandatoryFieldControls whose RemoveAction undoes it:
 * text controls get EmptyTextBoxBackColor while empty, and labels get an asterisk. Adding through
 * AddMandatoryField first removes that control's existing mark, so it keeps at most one entry per
 * control, and a disposed color-marked control drops out through its Disposed handler. The check
 * methods read boolean flags and custom property names from Properties.Settings.Default and return
 * the display names of empty inputs.
 */
using System.Collections.Specialized;
using Tirescan.Data;

namespace Tirescan.Gui;

public class MandatoryFieldHandler
{
    /// <summary>
    /// Localized display names of the built-in tire inputs. They serve both as the entries reported
    /// in missingInputs and as identifiers; for example, ContainsTireData matches
    /// MANDATORY_INPUT_TIRE_RDKS by string value.
    /// </summary>
    public static readonly string MANDATORY_INPUT_TIRE_ARTICLE_ID = Data.Properties.Strings.TireArticle;
    public static readonly string MANDATORY_INPUT_TIRE_MANUFACTURER = Data.Properties.Strings.TireManufacturer;
    public static readonly string MANDATORY_INPUT_TIRE_MODEL = Data.Properties.Strings.TireModel;
    public static readonly string MANDATORY_INPUT_TIRE_SIZE = Data.Properties.Strings.TireSize;
    public static readonly string MANDATORY_INPUT_TIRE_SPEED_INDEX = Data.Properties.Strings.TireSpeedIndex;
    public static readonly string MANDATORY_INPUT_TIRE_LOAD_INDEX = Data.Properties.Strings.TireLoadIndex;
    public static readonly string MANDATORY_INPUT_TIRE_DOT = Data.Properties.Strings.DOT;
    public static readonly string MANDATORY_INPUT_TIRE_AIR_PRESSURE = Data.Properties.Strings.AirPressure;
    public static readonly string MANDATORY_INPUT_TIRE_RDKS = Data.Properties.Strings.RdksCondition;
    public static readonly string MANDATORY_INPUT_TIRE_RIM_TYPE = Data.Properties.Strings.RimType;
    public static readonly string MANDATORY_INPUT_TIRE_RIM_DESGINATION = Data.Properties.Strings.RimDesignation;
    public static readonly string MANDATORY_INPUT_TIRE_SEASON = Data.Properties.Strings.Season;

    /// <summary>
    /// Localized display names of the built-in vehicle inputs, reported by
    /// CheckMandatoryVehicleInputs when the matching setting is on and the value is empty.
    /// </summary>
    public static readonly string MANDATORY_INPUT_VEHICLE_ID = Data.Properties.Strings.Id;
    public static readonly string MANDATORY_INPUT_VEHICLE_VIN = Data.Properties.Strings.Vin;
    public static readonly string MANDATORY_INPUT_VEHICLE_MANUFACTURER = Data.Properties.Strings.VehicleManufacturer;
    public static readonly string MANDATORY_INPUT_VEHICLE_MODEL = Data.Properties.Strings.VehicleModel;
    public static readonly string MANDATORY_INPUT_VEHICLE_LICENSE_PLATE = Data.Properties.Strings.LicensePlate;
    public static readonly string MANDATORY_INPUT_VEHICLE_MILEAGE = Data.Properties.Strings.Mileage;

    /// <summary>
    /// Names of custom project properties that must be filled, stored in settings as a
    /// StringCollection. The getter builds a new set on each call, so editing the returned set
    /// changes nothing until it is assigned back. Null settings give an empty set and null entries
    /// are skipped, so the getter never returns null; for example, stored ["Color", null, "Color"]
    /// gives {"Color"}. Assigning null stores null, and any other set is copied into a new
    /// collection.
    /// </summary>
    public static HashSet<string>? MandatoryCustomProjectFields
    {
        get
        {
            HashSet<string> fields = [];

            var puppy = Properties.Settings.Default.MandatoryProjectCustomProperties ?? [];

            foreach (string item in puppy)
            {
                if (item == null) continue;

                fields.Add(item);
            }

            return fields;
        }
        set
        {
            StringCollection? puppy = null;

            if (value != null)
            {
                puppy = [];
                puppy.AddRange(value.ToArray());
            }

            Properties.Settings.Default.MandatoryProjectCustomProperties = puppy;
        }
    }

    /// <summary>
    /// Same storage rules as MandatoryCustomProjectFields, backed by the
    /// MandatoryTireCustomProperties setting and read by both tire methods.
    /// </summary>
    public static HashSet<string>? MandatoryCustomTireFields
    {
        get
        {
            HashSet<string> fields = [];

            var puppy = Properties.Settings.Default.MandatoryTireCustomProperties ?? [];

            foreach (string item in puppy)
            {
                if (item == null) continue;

                fields.Add(item);
            }

            return fields;
        }
        set
        {
            StringCollection? puppy = null;

            if (value != null)
            {
                puppy = [];
                puppy.AddRange(value.ToArray());
            }

            Properties.Settings.Default.MandatoryTireCustomProperties = puppy;
        }
    }

    /// <summary>
    /// Static, so one color is shared by every handler instance; a change reaches a control only
    /// when its color is next updated.
    /// </summary>
    public static Color EmptyTextBoxBackColor { get; set; } = Color.FromArgb(245, 137, 137);
    /// <summary>
    /// Registered marks. AddMandatoryField replaces any entry for the same control, and lookups
    /// compare controls by reference.
    /// </summary>
    public List<MandatoryField> mandatoryFieldControls = [];

    #region Methods

    ~MandatoryFieldHandler()
    {

    }

    /// <summary>
    /// Marks a text-bearing control by color: TextChanged repaints it through
    /// UpdateMandatoryControlBackColorByText, and Disposed drops its entry. Nothing is painted at
    /// registration, so an already empty control turns red only after its text next changes.
    /// </summary>
    public void AddMandatoryTextFieldMarkByBackColor(Control control)
    {
        // Subscribed before AddMandatoryField. If an earlier color mark exists, its RemoveAction
        // removes one of the two identical subscriptions, leaving exactly one.
        control.TextChanged += OnMandatoryControl_TextChanged;
        control.Disposed += OnMandatoryField_Disposed;

        MandatoryField mandatoryField = new(control)
        {
            RemoveAction = ctlToRemove =>
            {
                ctlToRemove.TextChanged -= OnMandatoryControl_TextChanged;
                ctlToRemove.Disposed -= OnMandatoryField_Disposed;

                // Passing false skips the empty-text branch so the recorded color is restored.
                // This runs before RemoveMandatoryField takes the entry out of the list, so the
                // recorded BackColor is still found.
                UpdateMandatoryControlBackColorByText(control, false);
            }
        };

        AddMandatoryField(mandatoryField);
        // Recorded after AddMandatoryField, because replacing an earlier color mark on the same
        // control first restores its original color; recording earlier could capture the red fill
        // instead.
        mandatoryField.OriginalProperties["BackColor"] = control.BackColor;
    }

    /// <summary>
    /// Marks a label-style control by adding an asterisk at the end or, with markAtEnd false, at
    /// the start, unless one is already there; for example, "Name" becomes "Name*" and stays so
    /// when marked again. Removal strips one asterisk from the same side, and a failure there is
    /// logged instead of thrown.
    /// </summary>
    public void AddMandatoryLabelMark(Control control, bool markAtEnd = true)
    {
        ArgumentNullException.ThrowIfNull(control);

        MandatoryField mandatoryField = new(control)
        {
            RemoveAction = ctlToRemove =>
            {
                try
                {
                    if (markAtEnd)
                    {
                        if (control.Text.EndsWith('*'))
                            control.Text = control.Text[0..^1];
                    }
                    else
                    {
                        if (control.Text.StartsWith('*'))
                            control.Text = control.Text[1..];
                    }
                }
                catch (Exception ex)
                {
                    LANNELIO.Logger.Log(ex);
                }
            }
        };

        // Registering first undoes any earlier mark on this control, so a label marked at the
        // start loses its leading asterisk before a new one is added at the end.
        AddMandatoryField(mandatoryField);

        if (markAtEnd)
        {
            if (!control.Text.EndsWith('*'))
                control.Text += '*';
        }
        else
        {
            if (!control.Text.StartsWith('*'))
                control.Text = "*" + control.Text;
        }
    }

    /// <summary>
    /// Runs the RemoveAction of any existing entry for the same control before appending, so
    /// re-marking a control replaces its mark instead of stacking a second one.
    /// </summary>
    public void AddMandatoryField(MandatoryField field)
    {
        ArgumentNullException.ThrowIfNull(field);

        RemoveMandatoryField(field.Control);

        this.mandatoryFieldControls.Add(field);
    }

    private void OnComboBox_SelectedValueChanged(object? sender, EventArgs e)
    {
        UpdateMandatoryControlBackColorByText(sender as ComboBox);
    }

    public bool IsMandatoryField(Control? control)
    {
        return GetMandatoryField(control) != null;
    }

    /// <summary>
    /// Linear search that returns the first entry whose control is the same reference, or null.
    /// </summary>
    public MandatoryField? GetMandatoryField(Control? control)
    {
        return mandatoryFieldControls.FirstOrDefault(c => c.Control == control);
    }

    /// <summary>
    /// Undoes the mark only while the control is alive, since RemoveAction writes Text or
    /// BackColor; a control that is being or has been disposed is just dropped from the list.
    /// Returns false for null or for an entry not in the list.
    /// </summary>
    public bool RemoveMandatoryField(MandatoryField? fieldToRemove)
    {
        if (fieldToRemove == null)
            return false;

        if (fieldToRemove.Control is not null
            && !fieldToRemove.Control.Disposing && !fieldToRemove.Control.IsDisposed)
        {
            fieldToRemove.RemoveAction?.Invoke(fieldToRemove.Control);
        }

        return this.mandatoryFieldControls.Remove(fieldToRemove);
    }

    public bool RemoveMandatoryField(Control? control)
    {
        MandatoryField? fieldToRemove = GetMandatoryField(control);

        return RemoveMandatoryField(fieldToRemove);
    }

    /// <summary>
    /// Iterates over a copy because each removal changes mandatoryFieldControls.
    /// </summary>
    public void RemoveAllMandatoryMarks()
    {
        foreach (MandatoryField control in mandatoryFieldControls.ToArray())
        {
            RemoveMandatoryField(control);
        }
    }

    /// <summary>
    /// Paints a registered control with EmptyTextBoxBackColor while its text is null or empty, and
    /// otherwise restores the BackColor recorded at registration. With forceIsMandatory false it
    /// always takes the restore path; with null or true it checks registration first. Example: a
    /// registered box cleared to "" turns red, and typing "A" brings back its recorded color.
    /// </summary>
    private void UpdateMandatoryControlBackColorByText(Control? control, bool? forceIsMandatory = null)
    {
        if (control is null) return;
        if (control.Disposing || control.IsDisposed) return;

        // Change BackColor
        if (forceIsMandatory.GetValueOrDefault(true) && IsMandatoryField(control))
        {
            if (string.IsNullOrEmpty(control.Text))
            {
                control.BackColor = EmptyTextBoxBackColor;
                return;
            }
        }

        // Only color marks record "BackColor"; for a label mark or an unregistered control nothing
        // is recorded, so its color is left as is.
        if (GetMandatoryField(control)?.OriginalProperties is { } originalProperties
            && originalProperties.TryGetValue("BackColor", out var prevBackColor)
            && prevBackColor is Color prevBackColorValue)
        {
            control.BackColor = prevBackColorValue;
        }
    }

    /// <summary>
    /// Collects the display name of each vehicle input whose setting flag is on and whose value is
    /// empty, then of each listed custom project property the vehicle has without a value. Returns
    /// true when the list is empty, and sets missingInputs whenever the method does not throw.
    /// Example: with the VIN and mileage flags on, VIN "" and Mileage -1 give those two display
    /// names and false.
    /// </summary>
    public bool CheckMandatoryVehicleInputs(TireMapProject vehicle, out string[] missingInputs)
    {
        ArgumentNullException.ThrowIfNull(vehicle);

        List<string> missingProps = [];

        if (Properties.Settings.Default.MandatoryInputVehicleId
            && string.IsNullOrEmpty(vehicle.Id))
        {
            missingProps.Add(MANDATORY_INPUT_VEHICLE_ID);
        }

        if (Properties.Settings.Default.MandatoryInputVehicleVin
            && string.IsNullOrEmpty(vehicle.VIN))
        {
            missingProps.Add(MANDATORY_INPUT_VEHICLE_VIN);
        }

        if (Properties.Settings.Default.MandatoryInputVehicleManufacturer
            && string.IsNullOrEmpty(vehicle.VehicleManufacturer))
        {
            missingProps.Add(MANDATORY_INPUT_VEHICLE_MANUFACTURER);
        }

        if (Properties.Settings.Default.MandatoryInputVehicleModel
            && string.IsNullOrEmpty(vehicle.VehicleModel))
        {
            missingProps.Add(MANDATORY_INPUT_VEHICLE_MODEL);
        }

        if (Properties.Settings.Default.MandatoryInputVehicleLicensePlate
            && string.IsNullOrEmpty(vehicle.LicensePlate))
        {
            missingProps.Add(MANDATORY_INPUT_VEHICLE_LICENSE_PLATE);
        }

        // Mileage has no empty string state; -1 is what this check counts as not entered.
        if (Properties.Settings.Default.MandatoryInputVehicleMileage
            && vehicle.Mileage == -1)
        {
            missingProps.Add(MANDATORY_INPUT_VEHICLE_MILEAGE);
        }

        // A listed name the vehicle has no property for is skipped, not reported. A missing one is
        // reported by its translated display name rather than by the stored name.
        var customFields = MandatoryCustomProjectFields;
        foreach (string field in customFields)
        {
            var customProp = vehicle.CustomProperties.GetByName(field);

            if (customProp != null && !customProp.HasValue)
                missingProps.Add(customProp.GetTranslatedDisplayName());
        }

        missingInputs = missingProps.ToArray();

        return missingInputs.Length == 0;
    }

    /// <summary>
    /// Lists the display names of every enabled built-in tire input in a fixed order, then the
    /// custom tire field names exactly as stored and untranslated, unlike the check methods, which
    /// report translated display names.
    /// </summary>
    public string[] GetAllMandatoryTireInputFields()
    {
        List<string> fields = [];

        if (Properties.Settings.Default.MandatoryInputTireArticle)
        {
            fields.Add(MANDATORY_INPUT_TIRE_ARTICLE_ID);
        }

        if (Properties.Settings.Default.MandatoryInputTireManufacturer)
        {
            fields.Add(MANDATORY_INPUT_TIRE_MANUFACTURER);
        }

        if (Properties.Settings.Default.MandatoryInputTireModel)
        {
            fields.Add(MANDATORY_INPUT_TIRE_MODEL);
        }

        if (Properties.Settings.Default.MandatoryInputTireSize)
        {
            fields.Add(MANDATORY_INPUT_TIRE_SIZE);
        }

        if (Properties.Settings.Default.MandatoryInputTireSpeedIndex)
        {
            fields.Add(MANDATORY_INPUT_TIRE_SPEED_INDEX);
        }

        if (Properties.Settings.Default.MandatoryInputTireLoadIndex)
        {
            fields.Add(MANDATORY_INPUT_TIRE_LOAD_INDEX);
        }

        if (Properties.Settings.Default.MandatoryInputTireDot)
        {
            fields.Add(MANDATORY_INPUT_TIRE_DOT);
        }

        if (Properties.Settings.Default.MandatoryInputTirePressure)
        {
            fields.Add(MANDATORY_INPUT_TIRE_AIR_PRESSURE);
        }

        if (Properties.Settings.Default.MandatoryInputTireRdks)
        {
            fields.Add(MANDATORY_INPUT_TIRE_RDKS);
        }

        if (Properties.Settings.Default.MandatoryInputTireRimType)
        {
            fields.Add(MANDATORY_INPUT_TIRE_RIM_TYPE);
        }

        if (Properties.Settings.Default.MandatoryInputTireRimDesignation)
        {
            fields.Add(MANDATORY_INPUT_TIRE_RIM_DESGINATION);
        }

        if (Properties.Settings.Default.MandatoryInputTireSeason)
        {
            fields.Add(MANDATORY_INPUT_TIRE_SEASON);
        }

        var customFields = MandatoryCustomTireFields;
        foreach(string field in customFields)
        {
            fields.Add(field);
        }


        return fields.ToArray();
    }

    /// <summary>
    /// Same pattern as CheckMandatoryVehicleInputs, applied to a tire. Each field has its own empty
    /// state: null or empty strings, NaN pressure, RDKS status NotApplicable, and Undefined rim
    /// type or season.
    /// </summary>
    public bool CheckMandatoryTireInputs(TireMap tire, out string[] missingInputs)
    {
        ArgumentNullException.ThrowIfNull(tire);

        List<string> missingProps = [];

        if (Properties.Settings.Default.MandatoryInputTireArticle
            && string.IsNullOrEmpty(tire.ArticleId))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_ARTICLE_ID);
        }

        if (Properties.Settings.Default.MandatoryInputTireManufacturer
            && string.IsNullOrEmpty(tire.Manufacturer))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_MANUFACTURER);
        }

        if (Properties.Settings.Default.MandatoryInputTireModel
            && string.IsNullOrEmpty(tire.Model))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_MODEL);
        }

        if (Properties.Settings.Default.MandatoryInputTireSize
            && string.IsNullOrEmpty(tire.TireSize))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_SIZE);
        }

        if (Properties.Settings.Default.MandatoryInputTireSpeedIndex
            && string.IsNullOrEmpty(tire.SpeedIndex))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_SPEED_INDEX);
        }

        if (Properties.Settings.Default.MandatoryInputTireLoadIndex
            && string.IsNullOrEmpty(tire.LoadIndex))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_LOAD_INDEX);
        }

        if (Properties.Settings.Default.MandatoryInputTireDot
            && string.IsNullOrEmpty(tire.Dot))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_DOT);
        }

        if (Properties.Settings.Default.MandatoryInputTirePressure
            && float.IsNaN(tire.Pressure))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_AIR_PRESSURE);
        }

        if (Properties.Settings.Default.MandatoryInputTireRdks
            && tire.RdksStatus == ERdksStatus.NotApplicable)
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_RDKS);
        }

        if (Properties.Settings.Default.MandatoryInputTireRimType
            && tire.RimType == ERimType.Undefined)
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_RIM_TYPE);
        }

        if (Properties.Settings.Default.MandatoryInputTireRimDesignation
            && string.IsNullOrEmpty(tire.RimDesignation))
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_RIM_DESGINATION);
        }

        if (Properties.Settings.Default.MandatoryInputTireSeason
            && tire.Season == ETireSeasons.Undefined)
        {
            missingProps.Add(MANDATORY_INPUT_TIRE_SEASON);
        }

        // As for vehicles, listed custom names the tire lacks are skipped, and missing ones are
        // reported by translated display name.
        var customFields = MandatoryCustomTireFields;
        foreach (string field in customFields)
        {
            var customProp = tire.CustomProperties.GetByName(field);

            if (customProp != null && !customProp.HasValue)
                missingProps.Add(customProp.GetTranslatedDisplayName());
        }

        missingInputs = missingProps.ToArray();
        return missingInputs.Length == 0;
    }

    /// <summary>
    /// Tells whether a missing-input list holds anything besides the RDKS entry. Example: [RDKS]
    /// gives false and [RDKS, DOT] gives true, while null or empty gives false. The match is on
    /// string value, so any entry equal to the RDKS display name counts as RDKS.
    /// </summary>
    public static bool ContainsTireData(IEnumerable<string>? missingTireInputs)
    {
        if (missingTireInputs is null) return false;

        return missingTireInputs.Any(input => input != MANDATORY_INPUT_TIRE_RDKS);
    }
    #endregion

    #region EventHandler

    /// <summary>
    /// Recomputes the color on every text change, so the mark follows the control's content.
    /// </summary>
    private void OnMandatoryControl_TextChanged(object? sender, EventArgs e)
    {
        UpdateMandatoryControlBackColorByText(sender as Control);
    }

    /// <summary>
    /// Drops the entry of a disposed control so the list does not keep it.
    /// </summary>
    private void OnMandatoryField_Disposed(object? sender, EventArgs e)
    {
        if (sender is Control control)
        {
            RemoveMandatoryField(control);
        }
    }

    #endregion
}

/// <summary>
/// One mark: the control, the property values saved before marking keyed by property name, and the
/// action that undoes the mark, called with the control.
/// </summary>
public class MandatoryField
{
    public Control Control { get; set; }
    /// <summary>
    /// Filled by the code that creates the mark. AddMandatoryTextFieldMarkByBackColor stores the
    /// "BackColor" key, which UpdateMandatoryControlBackColorByText reads back.
    /// </summary>
    public Dictionary<string, object?> OriginalProperties { get; } = [];
    public Action<Control>? RemoveAction { get; set; }

    public MandatoryField(Control control)
    {
        ArgumentNullException.ThrowIfNull(control);

        Control = control;
    }
}
