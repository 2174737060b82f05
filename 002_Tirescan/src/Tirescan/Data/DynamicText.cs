/*
 * Text that is either given directly (FixText) or looked up for a culture in a resource manager
 * (ResourceText), behind one abstract type. That type converts implicitly to string by calling
 * GetText. Equality with a string compares the text for the current UI culture, while hash codes
 * stay tied to the instance.
 */
using System;
using System.Globalization;
using System.Resources;

namespace Tirescan.Data
{
    public abstract class DynamicText
    {
        public abstract bool IsEmpty
        {
            get;
        }

        /// <summary>
        /// A null DynamicText converts to null instead of throwing.
        /// </summary>
        public static implicit operator string?(DynamicText? d) => d?.GetText();

        public abstract string GetText();

        public abstract string GetText(CultureInfo cultureInfo);

        public static FixText CreateByString(string text) => new(text);

        public static ResourceText CreateByResource(ResourceManager resourceManager, string resourceName) => new(resourceManager, resourceName);

        public bool Equals(string? text, StringComparison comparison = StringComparison.Ordinal)
        {
            // base.Equals is reference equality here. The text comparison below uses the
            // current-UI-culture text with the given comparison.
            if (base.Equals(text))
                return true;

            return text is not null && text.Equals(this.GetText(), comparison);
        }

        public override bool Equals(object? obj)
        {
            // Apart from the same instance, only strings are compared, by ordinal text. Two
            // distinct DynamicText objects with equal text are therefore not equal.
            if (base.Equals(obj))
                return true;

            string? text = obj as string;

            return text is not null && Equals(text, StringComparison.Ordinal);
        }

        public override string ToString() => GetText();

        public override int GetHashCode() => base.GetHashCode();
    }

    public class FixText : DynamicText
    {
        public string? Text
        {
            get;
            set;
        }

        public override bool IsEmpty => String.IsNullOrEmpty(Text);

        public FixText(string? text) => Text = text;

        public override string? GetText() => GetText(CultureInfo.CurrentUICulture);

        /// <summary>
        /// The culture is ignored and the stored text is returned as is, possibly null.
        /// </summary>
        public override string? GetText(CultureInfo cultureInfo) => Text;
    }

    public class ResourceText : DynamicText
    {
        public ResourceManager? ResourceManager
        {
            get;
        }

        public string? ResourceName
        {
            get;
        }

        public string[]? FormatArgs
        {
            get;
        }

        /// <summary>
        /// Empty only means there is nothing to look up. A non-empty ResourceText can still produce
        /// null when the resource manager has no entry with that name.
        /// </summary>
        public override bool IsEmpty => ResourceManager is null || String.IsNullOrEmpty(ResourceName);

        public ResourceText(ResourceManager resourceManager, string resourceName)
        {
            ResourceManager = resourceManager;
            ResourceName = resourceName;
        }

        public ResourceText(ResourceManager resourceManager, string resourceName, params string[] formatArgs)
        {
            ResourceManager = resourceManager;
            ResourceName = resourceName;
            FormatArgs = formatArgs;
        }

        public override string? GetText() => GetText(CultureInfo.CurrentUICulture);

        public override string? GetText(CultureInfo cultureInfo)
        {
            // A null manager gives null. GetString falls back through the culture's parent
            // cultures to the neutral resources.
            string? text = ResourceManager?.GetString(ResourceName!, cultureInfo);

            // Formatting happens only when the constructor with format arguments set FormatArgs.
            // For example, "{0} mm" with arguments ["3"] becomes "3 mm", while text from the
            // two-argument constructor is returned with its braces untouched.
            if (text is not null && FormatArgs is not null)
                text = String.Format(text, FormatArgs);

            return text;
        }
    }
}
