/*
 * Stores, for one axle and one field name, a list of tire positions with their values, and answers
 * whether a given field or tire position is part of that list. When the list holds exactly two
 * entries and one value is empty, the difference counts as caused by a missing value; in that case
 * ContainsTire reports only the tire whose value is empty. Example: with (A,"x") and (B,""),
 * ContainsTire(A) is false and ContainsTire(B) is true.
 */
using LANNELIO;
using System.Collections.Generic;
using System.Linq;

namespace Tirescan.Gui
{
    public sealed class TireAxleFieldMismatch
    {
        public int Axle { get; }

        public string FieldName { get; }

        public IReadOnlyList<(TirePosition Position, string Value)> TireValues { get; }

        internal TireAxleFieldMismatch(int axle, string fieldName, IReadOnlyList<(TirePosition, string)> tireValues)
        {
            Axle = axle;
            FieldName = fieldName;
            // A null list is replaced by an empty one, so Count and Any never see null.
            TireValues = tireValues ?? new List<(TirePosition, string)>();
        }

        /// <summary>
        /// An overload by field and position; it does not override object.Equals.
        /// </summary>
        public bool Equals(string fieldName, TirePosition position, ETirePositionMatching matching = ETirePositionMatching.All)
            => EqualsField(fieldName) && ContainsTire(position, matching);

        public bool EqualsField(string fieldName)
            => FieldName == fieldName;

        public bool ContainsTire(TirePosition position, ETirePositionMatching matching = ETirePositionMatching.All)
        {
            var hasTire = TireValues.Any(tire => tire.Position.Equals(position, matching));
            if (IsMissmatchByEmptyValue())
            {
                // Overrides the first result and always compares positions with All, whatever
                // matching the caller passed.
                hasTire = HasEmptyValue(position, ETirePositionMatching.All);
            }
            return hasTire;
        }

        public bool IsMissmatchByEmptyValue()
        {
            //if we have a mismatch because of an empty value, just one tire should have been filled
            //and one empty string from the other. Otherwise we have a real mismatch
            if (TireValues.Count != 2)
                return false;

            return TireValues.Any(tireVal => string.IsNullOrEmpty(tireVal.Value));
        }

        public bool HasEmptyValue(TirePosition position, ETirePositionMatching matching = ETirePositionMatching.All)
        {
            return TireValues.Any(value => string.IsNullOrEmpty(value.Value) && value.Position.Equals(position, matching));
        }
    }
}
