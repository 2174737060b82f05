using LANNELIO;

namespace Tirescan.Data
{
    /// <summary>
    /// Turns tire positions, seasons, rim types and custom field types into display text.
    /// </summary>
    public static class Translator
    {
        /// <inheritdoc cref="TranslateTirePos(TireMapProject, TirePosition)"/>
        public static string TranslateTirePos(BaseTireMap tire)
        {
            return TranslateTirePos(tire?.Project as TireMapProject, tire);
        }

        /// <summary>
        /// Translate the enum ETirePosition in a human-readable form
        /// </summary>
        /// <param name="project">Tire map project is needed to check if vehicle has axle count higher than two for car specific vehicle position names.</param>
        /// <param name="tire">Tire location</param>
        /// <returns>Translated tire location string</returns>
        public static string TranslateTirePos(TireMapProject? project, BaseTireMap? tire)
        {
            if (tire is null)
            {
                return string.Empty;
            }

            return TranslateTirePos(project, tire.GetLocation());
        }

        /// <summary>
        /// Translate the enum ETirePosition in a human-readable form
        /// </summary>
        /// <param name="project">Tire map project is needed to check if vehicle has axle count higher than two for car specific vehicle position names.</param>
        /// <param name="position">Tire location</param>
        /// <returns>Translated tire location string</returns>
        public static string TranslateTirePos(TireMapProject? project, TirePosition position)
        {
            // Projects with fewer than three axles use car names for plain left/right positions;
            // every other case, including no project, uses the general names.
            if (project is not null && project.AxleCount < 3)
            {
                if (position.AxlePos == ESide.Left || position.AxlePos == ESide.Right)
                {
                    return LANNELIO.Translator.TranslateTirePosPkw(position);
                }
            }

            return LANNELIO.Translator.TranslateTirePos(position);
        }
    
        /// <inheritdoc cref="TranslateTirePosShort(TireMapProject?, TirePosition)"/>
        public static string TranslateTirePosShort(BaseTireMap? tire)
        {
            return TranslateTirePosShort(tire?.Project as TireMapProject, tire);
        }

        /// <summary>
        /// Translate the enum ETirePosition in a human-readable short form
        /// </summary>
        /// <param name="project">Tire map project is needed to check if vehicle has axle count higher than two for car specific vehicle position names.</param>
        /// <param name="tire">Tire location</param>
        /// <returns>Translated tire location string</returns>
        public static string TranslateTirePosShort(TireMapProject? project, BaseTireMap? tire)
        {
            if (tire is null)
            {
                return string.Empty;
            }

            return TranslateTirePosShort(project, tire.GetLocation());
        }

        /// <summary>
        /// Translate the enum ETirePosition in a human-readable short form
        /// </summary>
        /// <param name="project">Tire map project is needed to check if vehicle has axle count higher than two for car specific vehicle position names.</param>
        /// <param name="position">Tire location</param>
        /// <returns>Translated tire location string</returns>
        public static string TranslateTirePosShort(TireMapProject? project, TirePosition position)
        {
            if (project is not null && project.AxleCount < 3)
            {
                if (position.AxlePos == ESide.Left || position.AxlePos == ESide.Right)
                {
                    return LANNELIO.Translator.TranslateTirePosPkwShort(position);
                }
            }
            return LANNELIO.Translator.TranslateTirePosStandardized(position);
        }

        /// <summary>
        /// Translate the enum ETireSeasons in a human-readable short form
        /// </summary>
        public static string TranslateSeasonShort(ETireSeasons season)
        {
            return season switch
            {
                ETireSeasons.Summer => "S",
                ETireSeasons.Winter => "W",
                ETireSeasons.AllSeason => "S+W",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Translate the enum ETireSeasons in a human-readable form
        /// </summary>
        public static string TranslateSeason(ETireSeasons season, bool translateNone = false)
        {
            switch (season)
            {
                case ETireSeasons.Summer:
                    return Properties.Strings.Summer;
                case ETireSeasons.Winter:
                    return Properties.Strings.Winter;
                case ETireSeasons.AllSeason:
                    return Properties.Strings.AllSeason;
                case ETireSeasons.None:
                    if (translateNone)
                    {
                        return Properties.Strings.None;
                    }
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Translate the enum ERimType in a human-readable form
        /// </summary>
        public static string TranlateRimType(ERimType rimType)
        {
            return rimType switch
            {
                ERimType.RimLess => Properties.Strings.RimLess,
                ERimType.Aluminum => Properties.Strings.RimAluminum,
                ERimType.Steel => Properties.Strings.RimSteel,
                ERimType.SteelWithHubcap => Properties.Strings.RimSteelWithHubCap,
                ERimType.AluminumWithHubcap => Properties.Strings.RimAluWithHubCap,
                ERimType.AluminumWithCenterCap => Properties.Strings.RimAluWithCenterCap,
                _ => "",
            };
        }

        /// <summary>
        /// Translate the custom property type in a human-readable form
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public static string TranslateCustomPropertyType(Type customPropertyType)
        {
            if (customPropertyType is null)
            {
                // Also reached through the ICustomProperty overload when it is passed null.
                throw new ArgumentNullException(nameof(customPropertyType));
            }

            switch (customPropertyType)
            {
                case Type t when t == typeof(CustomTextProperty):
                    return Properties.Strings.TextField;
                case Type t when t == typeof(CustomNumberProperty):
                    return Properties.Strings.NumberField;
                case Type t when t == typeof(CustomCheckProperty):
                    return Properties.Strings.CheckField;
                case Type t when t == typeof(CustomSynchronizedDropDownProperty):
                    return Properties.Strings.ExternListDropDownField;
                case Type t when t == typeof(CustomDropDownProperty):
                    return Properties.Strings.DropDownField;
            }

           
            return string.Empty;
        }
        public static string TranslateCustomPropertyType<T>() where T : ICustomProperty
        {
            return TranslateCustomPropertyType(typeof(T));
        }
        public static string TranslateCustomPropertyType(ICustomProperty customProperty)
        {
            return TranslateCustomPropertyType(customProperty?.GetType());
        }
    }
}
