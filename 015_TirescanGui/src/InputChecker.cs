using LANNELIO;
using System;
using System.Collections.Generic;
using System.Linq;
using Tirescan.Data;

using System.Threading.Tasks;
using System.Runtime.CompilerServices;


namespace Tirescan.Gui
{
    internal static class InputChecker
    {
        public static async Task<InputPlausibilityResult> CheckTireInfoPlausibilityAsync(IMapProject project)
        {
            // The check runs on the thread pool so the caller's UI thread is not blocked;
            // ConfigureAwait(false) means the code after the await may not run on the UI thread.
            return await Task.Run(() => CheckTireInfoPlausibility(project)).ConfigureAwait(false);
        }

        /// <summary>
        /// Prüft die Reifendatenbank für plausible Werte der Felgendefinition und gibt
        /// ein Liste der gefundenen Unterschiede zurück.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public static InputPlausibilityResult CheckTireInfoPlausibility(IMapProject project)
        {
            // Article ID matching:
            // Same structure(axle)  + same article ID -> same tire type -> field values should match
            // For different tire types on the same axle, different values for selected fields are ok
            if (project is not TireMapProject tireScanProject)
                return InputPlausibilityResult.Empty;

            var mismatches = new List<TireAxleFieldMismatch>();

            // Only non-spare tires whose measurement was not aborted by the user and that have a
            // valid position take part; these filters must match those in the per-tire overload,
            // or the groups found here differ from the axles checked there.
            foreach (var structureMismatch in tireScanProject.Tires
                .Where(t => !t.IsSpareTire() && t.MeasureStatus != EMeasurementStatus.MEASURING_ABORTED_BY_USER)
                .Select(t => new
                {
                    Tire = t,
                    Position = t.GetLocation()
                })
                .Where(tp => tp.Position.IsValidTirePos)
                .GroupBy(tp => tp.Position.Axle) // group by axle if the same axle exists as RH and LH, we need a check below anyway
                .Where(g => g.Count() >= 2)
                .Select(g => g.First().Tire)) // need only one tire as they are identical
            {
                mismatches.AddRange(CheckTireInfoPlausibility(structureMismatch));
            }
            return new InputPlausibilityResult
            {
                TireAxleMismatches = mismatches.AsReadOnly()
            };
        }


        /// <summary>
        /// Prüft, ob die Räder auf der gleichen Achse wie der übergebene Reifen
        /// voneinander abweichende Felgendefinitions-Felder
        /// in der Reifendatenbank haben.
        ///
        /// Als Ergebnis wird eine Collection von TireAxleFieldMismatch Objekten zurückgegeben.
        /// </summary>
        /// <param name="tire"></param>
        /// <returns></returns>
        public static IReadOnlyList<TireAxleFieldMismatch> CheckTireInfoPlausibility(TireMap tire)
        {
            // A null tire, a project that is not a TireMapProject, or an invalid position each
            // yield an empty list instead of throwing.
            if (tire == null) return Array.Empty<TireAxleFieldMismatch>();
            // Aktuelles Projekt prüfen

            if (tire.VehicleProject is not TireMapProject tireScanProject) return Array.Empty<TireAxleFieldMismatch>();
            // Position des übergebenen Reifens bestimmen und Achsnummer herausfiltern

            var position = tire.GetLocation();
            if (!position.IsValidTirePos) return Array.Empty<TireAxleFieldMismatch>();

            // Reifen auf gleicher Achse finden (unabhängig von LH/RH)

            var tiresOnSameAxle = tireScanProject.Tires
                .Where(t => !t.IsSpareTire() && t.MeasureStatus != EMeasurementStatus.MEASURING_ABORTED_BY_USER)
                .Select(t => (Tire: t, Position: t.GetLocation()))
                .Where(tp => tp.Position.IsValidTirePos && tp.Position.Axle == position.Axle)
                .ToList();

            // A single tire has nothing to compare with, so axles with fewer than two tires give
            // no result.
            if (tiresOnSameAxle.Count < 2)
                return Array.Empty<TireAxleFieldMismatch>();

            // return a list of Mismatches found
            return CheckTireInfoPlausibilityByAxle(position.Axle, tiresOnSameAxle);
        }

        /// <summary>
        /// Prüft, ob die Räder auf der angegebenen Achse reifen-abhängige
        /// Felgendefinitions-Felder haben, die zwischen verschiedenen Rädern anders sind.
        /// </summary>
        /// <param name="tiresWithPos"></param>
        /// <param name="axle"></param>
        private static IReadOnlyList<TireAxleFieldMismatch> CheckTireInfoPlausibilityByAxle(
            int axle, IEnumerable<(TireMap Tire, TirePosition Position)> tiresWithPos)
        {
            // Felgendefinition: Reifen-abhängige Felder, die überall gleich sein sollen

            var results = new List<TireAxleFieldMismatch>();

            // The tire list is materialized once so every field check below iterates the same
            // snapshot.
            var tireList = tiresWithPos.ToList();



            // ArticleId ignores tires without one, so only tires that both carry an ID and differ
            // are reported.
            CheckStringField(results, axle, tireList, "ArticleId", t => t.ArticleId, true);
            CheckStringField(results, axle, tireList, nameof(TireMap.Season), t => t.Season.ToString());
            CheckStringField(results, axle, tireList, nameof(TireMap.TireSize), t => t.TireSize);
            CheckStringField(results, axle, tireList, nameof(TireMap.Manufacturer), t => t.Manufacturer);
            CheckStringField(results, axle, tireList, nameof(TireMap.Model), t => t.Model);
            CheckStringField(results, axle, tireList, nameof(TireMap.SpeedIndex), t => t.SpeedIndex);
            CheckStringField(results, axle, tireList, nameof(TireMap.LoadIndex), t => t.LoadIndex);

            CheckEmptyField(results, axle, tireList, nameof(TireMap.Dot), t => t.Dot);
            // NaN means no pressure was entered and maps to null, so it counts as empty in
            // CheckEmptyField.
            CheckEmptyField(results, axle, tireList, nameof(TireMap.Pressure), t => float.IsNaN(t.Pressure) ? null : t.Pressure.ToString());

            CheckStringField(results, axle, tireList, nameof(TireMap.RimType), t => t.RimType.ToString());
            CheckStringField(results, axle, tireList, nameof(TireMap.RimDesignation), t => t.RimDesignation);
            // Labels are sorted case-insensitively before joining, so the same set in a different
            // order compares equal; a null or empty array becomes null.
            CheckStringField(results, axle, tireList, nameof(TireMap.OriginalEquipmentLabels), t => t.OriginalEquipmentLabels is { Length: > 0 }
                    ? string.Join(',', t.OriginalEquipmentLabels.OrderBy(s => s, StringComparer.OrdinalIgnoreCase))
                    : null);


            CheckStringField(results, axle, tireList, nameof(TireMap.AdditionalLabels), t => t.AdditionalLabels);
            CheckBoolField(results, axle, tireList, nameof(TireMap.HasRunFlat), t => t.HasRunFlat);
            CheckBoolField(results, axle, tireList, nameof(TireMap.HasSealInside), t => t.HasSealInside);
            CheckBoolField(results, axle, tireList, nameof(TireMap.HasStuds), t => t.HasStuds);
            CheckBoolField(results, axle, tireList, nameof(TireMap.HasNoiseCancelling), t => t.HasNoiseCancelling);

            return results.AsReadOnly();
        }

        /// <summary>
        /// Trimmed → Empty→null Normalisierung, falls innerhalb der Gruppe mindestens 2 abweichende
        /// Einträge vorhanden sind, wird ein  TireAxleFieldMismatch Eintrag
        /// der übergebenen Result-Liste results hinzugefügt
        /// </summary>
        private static void CheckStringField(
            List<TireAxleFieldMismatch> results,
            int axle,
            IEnumerable<(TireMap Tire, TirePosition Position)> tiresWithPos,
            string fieldName,
            Func<TireMap, string> valueSelector,
            bool ignoreEmptyValue = false)
        {
            var values = tiresWithPos
                .Select(tp =>
                {
                    var raw = valueSelector(tp.Tire);
                    return (Position: tp.Position, Value: string.IsNullOrWhiteSpace(raw) ? null : raw.Trim());
                })
                .ToList();

            // An axle where every tire has this field empty reports nothing; a mix of empty and
            // filled values still reaches the distinct check below.
            if (values.All(v => v.Value == null))
                return;

            // Trimmed blank values count as an empty string here; with ignoreEmptyValue set they
            // drop out of the comparison, so e.g. "A1", null, "a1" on one axle is no mismatch,
            // while without it "A1" and an empty value differ.
            if (values
                    .Where(v => !ignoreEmptyValue || !string.IsNullOrEmpty(v.Value)) // optional empty Einträge ignorieren
                    .Select(v => v.Value ?? string.Empty)
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .Count() <= 1)
                return;

            // The mismatch lists every tire of the axle with its normalized value, including empty
            // ones, not just the deviating tires.
            var mismatch = new TireAxleFieldMismatch(axle, fieldName, values.Select(v => (v.Position, v.Value)).ToList().AsReadOnly());
            results.Add(mismatch);
        }
        /// <summary>
        /// Feldvergleich bezüglich Angepasst/Nicht angepasst Feldern
        /// </summary>
        private static void CheckBoolField(
            List<TireAxleFieldMismatch> results,
            int axle,
            IEnumerable<(TireMap Tire, TirePosition Position)> tiresWithPos,
            string fieldName,
            Func<TireMap, bool> valueSelector)
        {
            var values = tiresWithPos
                .Select(tp => (Position: tp.Position, Value: valueSelector(tp.Tire)))
                .ToList();

            // A mismatch needs at least one true and one false on the axle.
            if (values.Select(v => v.Value).Distinct().Count() <= 1)
                return;

            results.Add(new TireAxleFieldMismatch(axle, fieldName,
                                                  values.Select(v => (v.Position, v.Value.ToString())).ToList().AsReadOnly()));
        }




        /// <summary>
        /// Feldvergleich bezüglich leerem/nicht leeren Feldinhalt. Erzeugt Eintrag
        /// in Eingabe-Plausibilitätsliste des Rückgabewerts wenn innerhalb der Gruppe(jeweils Achse)
        /// unterschiede für empty sind.
        /// </summary>
        private static void CheckEmptyField(
            List<TireAxleFieldMismatch> results,
            int axle,
            IEnumerable<(TireMap Tire, TirePosition Position)> tiresWithPos,
            string fieldName,
            Func<TireMap, string> valueSelector)
        {
            var values = tiresWithPos
                .Select(tp => (Position: tp.Position, Value: valueSelector(tp.Tire)))
                .ToList();

            // Unlike CheckStringField there is no trimming and the comparison is case-sensitive,
            // so "ab" and "AB" differ here; the next check still needs an empty value for a
            // report.
            if (values.Select(v => v.Value).Distinct().Count() <= 1)
                return;

            // Only a gap matters: differing non-empty values (e.g. two different Dot entries) are
            // accepted, but one filled and one empty value is reported.
            if (!values.Any(value => string.IsNullOrEmpty(value.Value)))
                return;

            var mismatch = new TireAxleFieldMismatch(axle, fieldName, values.Select(v => (v.Position, v.Value)).ToList().AsReadOnly());
            results.Add(mismatch);
        }
    }
}
