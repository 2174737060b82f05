/*
 * Defines event arguments for the start button and for input plausibility checks, plus the result
 * those checks produce. The two button argument types carry a settable Handled flag for handlers.
 * InputPlausibilityEventArgs wraps an InputPlausibilityResult, whose list of tire-axle field
 * mismatches answers whether any mismatch exists and whether a given tire position or field is
 * affected.
 */
using LANNELIO;

namespace Tirescan.Gui
{
    public class StartButtonPressedEventArgs : EventArgs
    {
        // Remarks: Attribute muss Property sein, zuweisung von z.B. popup.Handled=e.Handled; funktioniert nicht
        public bool Handled { get; set; }
    }



    public class StartButtonReleasedEventArgs : EventArgs
    {
        // Remarks: Attribute muss Property sein, zuweisung von z.B. popup.Handled=e.Handled; funktioniert nicht
        public bool Handled { get; set; }
    }


    public class InputPlausibilityEventArgs : EventArgs
    {
        public InputPlausibilityResult Mismatches { get; }
        /// <summary>
        /// Lets the compiler treat Mismatches as non-null wherever HasMismatches has returned true.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(returnValue: true, nameof(Mismatches))]
        public bool HasMismatches => this.Mismatches is not null && this.Mismatches.HasMismatches;
        public InputPlausibilityEventArgs(InputPlausibilityResult mismatches)
        {
            this.Mismatches = mismatches;
        }
    }

    public class InputPlausibilityResult
    {
        /// <summary>
        /// False both for an empty list and for a null list, because a null count compared with 0
        /// is false.
        /// </summary>
        public bool HasMismatches
            => this.TireAxleMismatches?.Count > 0;
        public bool ContainsTire(TirePosition position, ETirePositionMatching matching = ETirePositionMatching.AllowOppositeTire)
            => this.TireAxleMismatches?.Any(mismatch => mismatch.ContainsTire(position, matching)) ?? false;

        public bool Equals(string fieldName, TirePosition position, ETirePositionMatching matching = ETirePositionMatching.AllowOppositeTire)
            => this.TireAxleMismatches?.Any(mismatch => mismatch.Equals(fieldName, position, matching)) ?? false;



        public IReadOnlyList<TireAxleFieldMismatch> TireAxleMismatches { get; set; } = new List<TireAxleFieldMismatch>();

        /// <summary>
        /// A single shared instance is returned on every read.
        /// </summary>
        public static InputPlausibilityResult Empty { get; } = new InputPlausibilityResult();
    }

    
}
