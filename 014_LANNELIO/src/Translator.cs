/*
 * Builds display text for a tire position in three styles. The first is a compact code of axle
 * number plus side and twin letters. The second uses fixed front and rear corner names for single
 * tires on axles 1 and 2. The third is a spelled-out label whose parts TireTranslateProperties can
 * hide. The corner-name methods fall back to the compact code for any other position. Localized
 * words come from the Properties.Strings resources.
 */
using System;

namespace LANNELIO
{
    public static class Translator
    {
        public static string TranslateTirePosStandardized(TirePosition position)
        {
            string retVal = string.Empty;
            // An empty position gives an empty string; so does a non-spare position without a
            // vehicle position.
            if (!position.IsEmpty)
            {
                if (position.IsSpareTire)
                {
                    retVal = LANNELIO.Properties.Strings.SpareTire;
                }
                else if (position.HasVehiclePos)
                {
                    // For example, axle 2, right side and outer twin give "2RO"; a center side and
                    // a single tire add no letter.
                    retVal = position.Axle.ToString();

                    if (position.AxlePos == ESide.Left)
                        retVal += "L";
                    else if (position.AxlePos == ESide.Right)
                        retVal += "R";

                    if (position.TwinTirePos == ETwinType.InnerPos)
                        retVal += "I";
                    else if (position.TwinTirePos == ETwinType.OuterPos)
                        retVal += "O";
                }
            }

            return retVal;
        }

        public static string TranslateTirePosPkw(TirePosition position)
        {
            // Only axles 1 and 2 with a left or right side map to corner names; a center side, a
            // higher axle, a twin or a spare tire falls through to the compact code.
            if (!position.IsSpareTire && position.TwinTirePos == ETwinType.Single)
            {
                if (position.Axle == 1 && position.AxlePos == ESide.Left)
                    return LANNELIO.Properties.Strings.FrontLeft;
                else if (position.Axle == 1 && position.AxlePos == ESide.Right)
                    return LANNELIO.Properties.Strings.FrontRight;
                else if (position.Axle == 2 && position.AxlePos == ESide.Left)
                    return LANNELIO.Properties.Strings.RearLeft;
                else if (position.Axle == 2 && position.AxlePos == ESide.Right)
                    return LANNELIO.Properties.Strings.RearRight;
            }
            return TranslateTirePosStandardized(position);
        }

        public static string TranslateTirePosPkwShort(TirePosition position)
        {
            if (!position.IsSpareTire && position.TwinTirePos == ETwinType.Single)
            {
                if (position.Axle == 1 && position.AxlePos == ESide.Left)
                    return LANNELIO.Properties.Strings.FrontLeftShort;
                else if (position.Axle == 1 && position.AxlePos == ESide.Right)
                    return LANNELIO.Properties.Strings.FrontRightShort;
                else if (position.Axle == 2 && position.AxlePos == ESide.Left)
                    return LANNELIO.Properties.Strings.RearLeftShort;
                else if (position.Axle == 2 && position.AxlePos == ESide.Right)
                    return LANNELIO.Properties.Strings.RearRightShort;
            }
            return TranslateTirePosStandardized(position);
        }

        public static string TranslateTirePos(TirePosition position) => TranslateTirePos(position, TireTranslateProperties.Default);

        public static string TranslateTirePos(TirePosition position, TireTranslateProperties properties)
        {
            string retString = "";
            // A position without an axle number or side gives an empty string, whatever the
            // properties say.
            if (position.Axle > 0 && position.AxlePos != ESide.None)
            {
                if (!properties.HideAxle)
                    retString += LANNELIO.Properties.Strings.Axle + " " + position.Axle.ToString();

                if (!properties.HideAxlePos)
                {
                    switch (position.AxlePos)
                    {
                        // Side words are lower-cased under current culture rules, and Center uses
                        // the Middle resource.
                        case ESide.Left: retString += " " + LANNELIO.Properties.Strings.Left.ToLower(); break;
                        case ESide.Center: retString += " " + LANNELIO.Properties.Strings.Middle.ToLower(); break;
                        case ESide.Right: retString += " " + LANNELIO.Properties.Strings.Right.ToLower(); break;
                    }
                }

                if (!properties.HideTwinType)
                {
                    // Single and other twin values add no word.
                    switch (position.TwinTirePos)
                    {
                        case ETwinType.InnerPos: retString += " " + LANNELIO.Properties.Strings.TwinInner; break;
                        case ETwinType.OuterPos: retString += " " + LANNELIO.Properties.Strings.TwinOuter; break;
                    }
                }
            }
            // Trim removes the leading space left behind when HideAxle is set and later parts
            // start with a space.
            retString = retString.Trim();
            return retString;
        }
    }
}
