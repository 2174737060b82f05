using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;

namespace LANNELIO
{
    public static class EnumExtensions
    {
        /// <summary>
        /// This allows you to convert a string to an enum value
        /// with the StringValue attribute still intact.
        /// </summary>
        public static TEnum GetEnumValue<TEnum>(this string stringValue) where TEnum : Enum
        {
            foreach (var enumValue in Enum.GetValues(typeof(TEnum)))
            {
                // A value without the attribute is compared by its enum name, and the comparison
                // is ordinal and case-sensitive.
                if (((Enum)enumValue).GetStringValue() == stringValue)
                    return (TEnum)enumValue;
            }

            throw new ArgumentException($"No matching enum value found for string: {stringValue}", nameof(stringValue));
        }

        public static string GetStringValue(this Enum value)
        {
            // Get the type
            Type type = value.GetType();

            // Get fieldinfo for this type
            var fieldInfo = type.GetField(value.ToString());
            if (fieldInfo == null)
                return value.ToString();

            // Get the stringvalue attributes
            if (fieldInfo.GetCustomAttributes(typeof(StringValueAttribute), false) is not StringValueAttribute[] attribs || attribs.Length == 0)
                return value.ToString();

            // Return the first if there was a match.
            return attribs[0].Value;
        }

        public static bool TryParseIfDefined<TEnum>(int value, out TEnum result) where TEnum : struct
        {
            if (Enum.IsDefined(typeof(TEnum), value))
            {
                // Boxing an int and unboxing it as TEnum only works for int-based enums.
                result = (TEnum)(object)value;
                return true;
            }
            result = default;
            return false;
        }

        public static bool TryParseIfDefined<TEnum>(this string value, out TEnum result) where TEnum : struct
        {
            if (int.TryParse(value, out int intValue))
                return TryParseIfDefined(intValue, out result);

            // Names are matched ignoring case; numeric strings were already range-checked above.
            return Enum.TryParse(value, ignoreCase: true, out result);
        }

        /// <summary>
        /// Like the out form, but a value that can't be parsed leaves <paramref name="result"/> as it was
        /// (unless <paramref name="keepOnFailure"/> is false). The extra parameter sets this overload apart
        /// from the out form, since C# can't overload on ref and out alone.
        /// </summary>
        public static bool TryParseIfDefined<TEnum>(this string value, ref TEnum result, bool keepOnFailure = true) where TEnum : struct
        {
            bool parsed = TryParseIfDefined(value, out TEnum parsedValue);
            if (parsed || !keepOnFailure)
                result = parsedValue;
            return parsed;
        }

        /// <summary>
        /// Helper attribute for string enums
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
        public sealed class StringValueAttribute : Attribute
        {
            public string Value { get; }

            public StringValueAttribute(string value)
            {
                this.Value = value;
            }
        }

        public static T Next<T>(this T src) where T : Enum
        {
            // Values are in ascending order, so Next wraps from the last to the first and Previous
            // wraps the other way.
            T[] arr = (T[])Enum.GetValues(src.GetType());
            int j = Array.IndexOf<T>(arr, src) + 1;
            return (arr.Length == j) ? arr[0] : arr[j];
        }

        public static T Previous<T>(this T src) where T : Enum
        {
            T[] arr = (T[])Enum.GetValues(src.GetType());
            int j = Array.IndexOf<T>(arr, src) - 1;
            return (j < 0) ? arr[arr.Length - 1] : arr[j];
        }
    }
}
