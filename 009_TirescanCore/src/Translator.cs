/*
 * Turns enum values into display text, mostly from the Strings resources, and formats pressure
 * values. For values not listed, TranslateRatingLevel, TranslateMeasurementStatus and
 * TranslatePrintKey fall back to the enum's name, while TranslateSectorName returns an empty
 * string. FormatPressureValue scales the number by the chosen unit and appends the unit's enum
 * name, and TranslatePressureUnit returns that name alone.
 */
using LANNELIO;
using Tirescan.Core.Properties;
using Tirescan.Data;

namespace Tirescan.Core
{
    /// <summary>
    /// Class for some translation functions
    /// </summary>
    public static class Translator
    {
        #region Public Methods
        public static string TranslateRatingLevel(ERatingLevel ratingLevel)
        {
            switch (ratingLevel)
            {
                case ERatingLevel.Info:
                    return Strings.Info;
                case ERatingLevel.Undefined:
                    // Undefined yields an empty string rather than a resource text.
                    return "";
                case ERatingLevel.Passed:
                    return Strings.Passed;
                case ERatingLevel.Marginal:
                    return Strings.Marginal;
                case ERatingLevel.Critical:
                    return Strings.Critical;
                default:
                    // Values not listed come back as the enum's name.
                    return ratingLevel.ToString();
            }
        }
        public static string TranslateMeasurementStatus(EMeasurementStatus measurementStatus)
        {
            switch (measurementStatus)
            {
                case EMeasurementStatus.Pending:
                    return Strings.Pending;
                case EMeasurementStatus.Done:
                    // Done returns the fixed English text Completed instead of a resource string.
                    return "Completed";
                case EMeasurementStatus.Skip:
                    return Strings.Skipped;
                default:
                    return measurementStatus.ToString();
            }
        }
        public static string TranslatePrintKey(EPrintKeys printKey)
        {
            switch (printKey)
            {
                case EPrintKeys.Id:
                    return Strings.TableId;
                case EPrintKeys.Vin:
                    return Strings.TableVin;
                case EPrintKeys.Vehicle:
                    return Strings.TableVehicle;
                case EPrintKeys.Mileage:
                    return Strings.TableMileage;
                case EPrintKeys.LicensePlate:
                    return Strings.TableLicensePlate;
                default:
                    return printKey.ToString();
            }
        }
        public static string TranslateSectorName(ETireSectors sector)
        {
            switch (sector)
            {
                // Sector1 to Sector5 name the zones in order, from the inner shoulder across the
                // tread to the outer shoulder.
                case ETireSectors.Sector1:
                    {
                        return Strings.InnerShoulder;
                    }

                case ETireSectors.Sector2:
                    {
                        return Strings.InnerTread;
                    }

                case ETireSectors.Sector3:
                    {
                        return Strings.CenterTread;
                    }

                case ETireSectors.Sector4:
                    {
                        return Strings.OuterTread;
                    }

                case ETireSectors.Sector5:
                    {
                        return Strings.OuterShoulder;
                    }

                default:
                    {
                        return "";
                    }
            }
        }
        #endregion

        public static string FormatPressureValue(float pressure, EPressureUnits unit)
        {
            // NaN gives an empty string, so no unit is shown either.
            if (float.IsNaN(pressure))
            {
                return "";
            }
            float pressureTranslated;
            // Atmosphere multiplies by 100, Psi by 14.50377, and any other unit keeps the value
            // unchanged.
            switch (unit)
            {
                case EPressureUnits.Atmosphere:
                    {
                        pressureTranslated = pressure * 100F;
                        break;
                    }
                case EPressureUnits.Psi:
                    {
                        pressureTranslated = pressure * 14.50377F;
                        break;
                    }
                default:
                    {
                        pressureTranslated = pressure;
                        break;
                    }
            }

            // The format keeps one or two decimals and uses the current culture's separator; e.g.
            // 2.2 with Psi becomes 31.908294 and prints as 31.91 Psi, while 2.2 with Atmosphere
            // prints as 220.0 Atmosphere.
            return pressureTranslated.ToString("0.0#") + " " + unit.ToString();
        }

        public static string TranslatePressureUnit(EPressureUnits unit)
        {
            // Returns the enum name itself, not a translated resource.
            return unit.ToString();
        }
    }
}
