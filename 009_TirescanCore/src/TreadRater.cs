/*
 * Turns the measured tread and shoulder depths of a tire into ratings and notes stored on a
 * TireRating, and adds or removes age and sensor entries in a tire's visual inspections.
 * CreateSectorRating rates each enabled sector against the depth thresholds and keeps the
 * shallowest tread and shoulder values. It then picks a depth note, derives a shoulder wear
 * pattern from the difference between the two shoulders, and writes every result onto the rating
 * at the end. RateTireGeneral works separately on a TireMap's rating. The three settings are read
 * during each call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Tirescan.Data;
using Tirescan.Data.Properties;

namespace Tirescan.Core
{
    public class TreadRater
    {
        /// <summary>
        /// When false, shoulder sectors are not rated or written to SectorRatings, the shoulder
        /// depth is stored as -1, and a computed wear rating becomes Undefined; a kept manual wear
        /// rating is unaffected.
        /// </summary>
        public bool ShoulderAnalysisEnabled { get; set; } = true;
        /// <summary>
        /// When false, RateTireGeneral skips the DOT age rating and only clears a TIRE_AGE entry
        /// that was not set manually.
        /// </summary>
        public bool DotAgeCheckEnabled { get; set; } = true;

        /// <summary>
        /// Rounding precision used only for the wear comparison; depth levels and the stored
        /// minimum depths use the unrounded Value.
        /// </summary>
        public uint DecimalPlaces { get; set; } = 1;
       
        /// <summary>
        /// keepManualRatings only decides whether an existing manual wear rating survives. Levels
        /// for the sectors rated in this call are always overwritten.
        /// </summary>
        public void CreateSectorRating(TireRating rating, TireTreadSectors tireTreadSectors, TireRatingParams ratingParams, bool keepManualRatings)
        {
            // A null rating leaves nothing to write to, so the call does nothing.
            if (rating == null)
                return;

            bool isRatingPlausible = true;

            #region DepthRating

            // worstLevel and minValue track the shallowest non-negative tread depth.
            // float.MaxValue means none was found and becomes -1 when the results are stored.
            var worstLevel = ERatingLevel.Undefined;
            var minValue = float.MaxValue;
            // A null sector collection or a null list yields an empty array, so the loop is
            // skipped and the tread values stay unset.
            var treadSectors = tireTreadSectors?.GetRunningTreadSectors()?.Where(s => s.Enabled).ToArray() ?? new TreadSector[0];
            foreach (var treadSector in treadSectors)
            {
                if (treadSector == null || treadSector.Result == null || !treadSector.Enabled)
                    continue;

                var result = treadSector.Result;
                var value = result.Value;
                ERatingLevel depthLevel = ERatingLevel.Undefined;

                // Thresholds are checked from the lowest upward. For example, with CriticalDepth 2
                // and MarginalDepth 4, a depth of 1.9 is Critical, 2.5 is Marginal and 4 is
                // Satisfactory. A negative value means no measurement and stays Undefined.
                if (value < 0)
                    depthLevel = ERatingLevel.Undefined;
                else if (value < ratingParams.CriticalDepth)
                    depthLevel = ERatingLevel.Critical; // critical
                else if (value < ratingParams.MarginalDepth)
                    depthLevel = ERatingLevel.Marginal; // marginal
                else if (value >= 0)
                    depthLevel = ERatingLevel.Satisfactory; // ok

                // The indexer overwrites any level this sector type held before.
                rating.SectorRatings[treadSector.SectorType] = depthLevel;

                // A single implausible sector result marks the whole rating as not plausible.
                if (result.IsNotPlausible)
                    isRatingPlausible = false;

                // The strict comparison keeps the first sector when depths are equal. Because
                // severity never rises with depth, the shallowest sector's level is at least as
                // severe as any other measured sector's level.
                if (value >= 0 && value < minValue)
                { 
                    minValue = value;
                    worstLevel = depthLevel;
                }
            }

            #endregion

            #region ShoulderRating

            var worstShoulderDepthRatingLevel = ERatingLevel.Undefined;
            var minShoulderValue = float.MaxValue;
            // This array is built even when shoulder analysis is off, but the wear section below
            // reads it only while ShoulderAnalysisEnabled is true.
            var shoulderSectors = tireTreadSectors?.GetShoulderSectors()?.Where(s => s.Enabled).ToArray() ?? new TreadSector[0];

            if (ShoulderAnalysisEnabled)
            {
                foreach (var sector in shoulderSectors)
                {
                    if (sector?.Result == null || !sector.Enabled)
                        continue;

                    var result = sector.Result;
                    var shoulderDepthValue = result.Value;
                    ERatingLevel shoulderDepthRatingLevel = ERatingLevel.Undefined;

                    // As in the tread loop, negative depths mean no measurement. They stay
                    // Undefined and are excluded from the minimum.
                    if (shoulderDepthValue < 0)
                        shoulderDepthRatingLevel = ERatingLevel.Undefined;
                    else if (shoulderDepthValue < ratingParams.CriticalShoulderDepth)
                        shoulderDepthRatingLevel = ERatingLevel.Critical; // critical
                    else if (shoulderDepthValue < ratingParams.MarginalShoulderDepth)
                        shoulderDepthRatingLevel = ERatingLevel.Marginal; // marginal
                    else if (shoulderDepthValue >= 0)
                        shoulderDepthRatingLevel = ERatingLevel.Satisfactory; // ok

                    rating.SectorRatings[sector.SectorType] = shoulderDepthRatingLevel;

                    if (result.IsNotPlausible)
                        isRatingPlausible = false;

                    if (shoulderDepthValue >= 0 && shoulderDepthValue < minShoulderValue)
                    {
                        minShoulderValue = shoulderDepthValue;
                        worstShoulderDepthRatingLevel = shoulderDepthRatingLevel;
                    }
                }
            }

            #endregion

            #region DepthNote
            // Stays default when neither the tread level nor the shoulder level is Marginal or
            // Critical.
            RatingNote depthNote = default;

            // The checks run in the order tread critical, shoulder critical, tread marginal,
            // shoulder marginal. A critical shoulder therefore outranks a marginal tread, and a
            // critical tread hides any shoulder note.
            if (worstLevel == ERatingLevel.Critical)
            {
                depthNote = new RatingNote(new ResourceText(Strings.ResourceManager, "TreadDepthCritical"));
            }
            else if (worstShoulderDepthRatingLevel == ERatingLevel.Critical)
            {
                // The note starts with the text for both shoulders and is narrowed when exactly
                // one shoulder entry in rating.SectorRatings has the worst shoulder level.
                // SCHULTER_RECHTS maps to the inner text and SCHULTER_LINKS to the outer text. The
                // query counts every shoulder entry the dictionary holds, not only those rated in
                // this call.
                depthNote = new RatingNote(new ResourceText(Strings.ResourceManager, "BothShoulderDepthCritical"));
                var convictingShoulder = rating.SectorRatings.Where(sector => (sector.Key == ETireSectors.SCHULTER_RECHTS || sector.Key == ETireSectors.SCHULTER_LINKS) && sector.Value == worstShoulderDepthRatingLevel);
                if (convictingShoulder.Count() == 1)
                {
                    if (convictingShoulder.First().Key == ETireSectors.SCHULTER_RECHTS)
                        depthNote = new RatingNote(new ResourceText(Strings.ResourceManager, "InnerShoulderDepthCritical"));
                    else if (convictingShoulder.First().Key == ETireSectors.SCHULTER_LINKS)
                        depthNote = new RatingNote(new ResourceText(Strings.ResourceManager, "OuterShoulderDepthCritical"));
                }
            }
            else if (worstLevel == ERatingLevel.Marginal)
            {
                depthNote = new RatingNote(new ResourceText(Strings.ResourceManager, "TreadDepthMarginal"));
            }
            else if (worstShoulderDepthRatingLevel == ERatingLevel.Marginal)
            {
                // Uses the same narrowing as the critical shoulder case, with the marginal texts.
                depthNote = new RatingNote(new ResourceText(Strings.ResourceManager, "BothShoulderDepthMarginal"));
                var convictingShoulder = rating.SectorRatings.Where(sector => (sector.Key == ETireSectors.SCHULTER_RECHTS || sector.Key == ETireSectors.SCHULTER_LINKS) && sector.Value == worstShoulderDepthRatingLevel);
                if (convictingShoulder.Count() == 1)
                {
                    if (convictingShoulder.First().Key == ETireSectors.SCHULTER_RECHTS)
                        depthNote = new RatingNote(new ResourceText(Strings.ResourceManager, "InnerShoulderDepthMarginal"));
                    else if (convictingShoulder.First().Key == ETireSectors.SCHULTER_LINKS)
                        depthNote = new RatingNote(new ResourceText(Strings.ResourceManager, "OuterShoulderDepthMarginal"));
                }
            }
            #endregion

            #region WearRating
            WearRating wearRating;

            // An existing wear rating is kept only when it is not empty, was set manually, and the
            // caller asks to keep manual ratings. Otherwise it is recalculated or reset.
            if (rating.WearRating.IsEmpty == false && rating.WearRating.Manually && keepManualRatings == true)
            {
                wearRating = rating.WearRating;
            }
            else if (ShoulderAnalysisEnabled)
            {
                var calculatedWearPattern = EWearPattern.Undefined;
                var wearRatingLevel = ERatingLevel.Undefined;
                // float.MinValue means no valid tread result has been seen yet. After the loop it
                // holds the deepest rounded tread depth.
                float maxThicknessInMillimeters = float.MinValue;
                foreach (var treadSector in treadSectors)
                {
                    if (treadSector.Enabled && treadSector.Result != null && treadSector.Result.IsValid)
                    {
                        float treadDepthInMillimeters = treadSector.Result.GetRoundedValue(DecimalPlaces);
                        if (treadDepthInMillimeters > maxThicknessInMillimeters)
                        {
                            maxThicknessInMillimeters = treadDepthInMillimeters;
                        }
                    }
                }

                if (maxThicknessInMillimeters != float.MinValue && maxThicknessInMillimeters >= 0)
                {
                    // The allowed shoulder difference is a quarter of the deepest tread depth.
                    // With a deepest tread of 8.0, the shoulders may differ by up to 2.0 before a
                    // worn shoulder is reported.
                    float deltaThicknessInMillimeters = maxThicknessInMillimeters / 4;
                    // Wear is judged only when exactly two enabled shoulder sectors exist;
                    // otherwise the pattern stays Undefined.
                    if (shoulderSectors.Length == 2)
                    {
                        // leftShulder holds the SCHULTER_RECHTS sector and rightShoulder holds the
                        // SCHULTER_LINKS sector, which matches the depth note's mapping of
                        // SCHULTER_RECHTS to inner.
                        var leftShulder = shoulderSectors.FirstOrDefault(s => s.SectorType == ETireSectors.SCHULTER_RECHTS);
                        var rightShoulder = shoulderSectors.FirstOrDefault(s => s.SectorType == ETireSectors.SCHULTER_LINKS);
                        if (leftShulder?.Result != null && rightShoulder?.Result != null && leftShulder.IsValid && rightShoulder.IsValid)
                        {
                            var leftDepth = leftShulder.Result.GetRoundedValue(DecimalPlaces);
                            var rightDepth = rightShoulder.Result.GetRoundedValue(DecimalPlaces);
                            // Example: SCHULTER_RECHTS at 3.0, SCHULTER_LINKS at 5.5 and a limit
                            // of 2.0 give a difference of 2.5 > 2.0, so the inner shoulder counts
                            // as worn. A difference exactly equal to the limit does not count as
                            // wear. The computed level is never more severe than Marginal.
                            if (rightDepth - leftDepth > deltaThicknessInMillimeters)
                            {
                                calculatedWearPattern = EWearPattern.WornInnerShoulder;
                                wearRatingLevel = ERatingLevel.Marginal;
                            }
                            else if (leftDepth - rightDepth > deltaThicknessInMillimeters)
                            {
                                calculatedWearPattern = EWearPattern.WornOuterShoulder;
                                wearRatingLevel = ERatingLevel.Marginal;
                            }
                            else if (leftDepth >= 0 || rightDepth >= 0)
                            {
                                // Within the limit, a non-negative depth on either shoulder is
                                // enough for a Satisfactory rating with no wear pattern. If both
                                // depths are negative, the rating stays Undefined.
                                calculatedWearPattern = EWearPattern.None;
                                wearRatingLevel = ERatingLevel.Satisfactory;
                            }
                        }
                    }
                }

                wearRating = new WearRating(wearRatingLevel, calculatedWearPattern);
            }
            else
            {
                // With shoulder analysis off and no kept manual rating, wear is reported as
                // Undefined.
                wearRating = new WearRating(ERatingLevel.Undefined, EWearPattern.Undefined);
            }
            #endregion

            #region WearNote
            RatingNote wearNote;
            // The computed branch yields only the inner, outer, none or undefined patterns, at
            // Marginal level. The both-shoulder, center and Critical texts are therefore reached
            // only through a kept manual rating.
            if (wearRating.WearPattern == EWearPattern.WornOuterShoulder)
            {
                RatingNote wNote = new RatingNote()
                {
                    InfoText = new ResourceText(Strings.ResourceManager, wearRating.RatingLevel == ERatingLevel.Critical ? "WornOuterShoulderCritical" : "WornOuterShoulderMarginal"),
                };
                wearNote = wNote;
            }
            else if (wearRating.WearPattern == EWearPattern.WornInnerShoulder)
            {
                RatingNote wNote = new RatingNote()
                {
                    InfoText = new ResourceText(Strings.ResourceManager, wearRating.RatingLevel == ERatingLevel.Critical ? "WornInnerShoulderCritical" : "WornInnerShoulderMarginal"),
                };
                wearNote = wNote;
            }
            else if (wearRating.WearPattern == EWearPattern.WornBothShoulder)
            {
                RatingNote wNote = new RatingNote()
                {
                    InfoText = new ResourceText(Strings.ResourceManager, wearRating.RatingLevel == ERatingLevel.Critical ? "WornBothShoulderCritical" : "WornBothShoulderMarginal"),
                };
                // Both-shoulder wear and center wear also recommend checking the air pressure.
                wNote.RecommendationText = new ResourceText(Strings.ResourceManager, "TireRecommendationCheckAirPressure");
                wearNote = wNote;
            }
            else if (wearRating.WearPattern == EWearPattern.WornCenter)
            {
                RatingNote wNote = new RatingNote()
                {
                    InfoText = new ResourceText(Strings.ResourceManager, wearRating.RatingLevel == ERatingLevel.Critical ? "WornCenterShoulderCritical" : "WornCenterShoulderMarginal"),
                };
                wNote.RecommendationText = new ResourceText(Strings.ResourceManager, "TireRecommendationCheckAirPressure");
                wearNote = wNote;
            }
            else // None
            {
                // Covers None and Undefined, which carry no note.
                wearNote = default;
            }
            // This also replaces the note on a kept manual rating.
            wearRating.Note = wearNote;
            #endregion

            // The combined minimum of tread and shoulder depth is -1 when neither was measured. An
            // unset side stays float.MaxValue, so Math.Min picks the other side: a tread of 3.2
            // with no shoulder value gives 3.2.
            var minimalThickness = -1f;
            if (minValue != float.MaxValue || minShoulderValue != float.MaxValue)
            {
                minimalThickness = Math.Min(minValue, minShoulderValue);
            }
                        
            ERatingLevel depthRatingLevel = ERatingLevel.Undefined;
            // Takes whichever level compares greater in ERatingLevel's ordering. When the levels
            // are equal, the shoulder level is used, which is the same value.
            if (worstLevel > worstShoulderDepthRatingLevel)
                depthRatingLevel = worstLevel;
            else
                depthRatingLevel = worstShoulderDepthRatingLevel;

            // The tread and shoulder results are also stored separately, and a missing minimum
            // becomes -1.
            rating.TreadDepthRatingLevel = worstLevel;
            rating.TreadDepthValue = minValue != float.MaxValue ? minValue : -1;
            rating.ShoulderDepthRatingLevel = worstShoulderDepthRatingLevel;
            rating.ShoulderDepthValue = minShoulderValue != float.MaxValue ? minShoulderValue : -1;
            rating.DepthRating = new ValueRating(depthRatingLevel, minimalThickness, depthNote);
            rating.WearRating = wearRating;
                      
            rating.IsRatingPlausible = isRatingPlausible;
        }

        /// <summary>
        /// Tires that are not a TireMap, or that have no rating, are left unchanged.
        /// </summary>
        public void RateTireGeneral(BaseTireMap tire, GeneralTireRatingParams ratingParams)
        {
            var rating = tire?.Rating;
            if (tire == null || rating == null)
                return;

            //Set DotAge
            if(tire is TireMap tireMap)
            {                
                if (DotAgeCheckEnabled)
                {
                    int dotAgeInYears = tireMap.GetAgeByDotInYears();

                    // The critical tier is checked first, and a threshold of 0 or less turns its
                    // tier off. Example: critical 6, marginal 4 and an age of 5 give a Marginal
                    // entry whose text receives 4.
                    if (dotAgeInYears >= ratingParams.CriticalDotYearAge && ratingParams.CriticalDotYearAge > 0)
                    {
                        ResourceText dotAgeText = new ResourceText(Core.Properties.Strings.ResourceManager, "DotAgeXCritical", new string[] { ratingParams.CriticalDotYearAge.ToString() });
                        tire.Rating.VisualInspections.Add(new VisualInspection("TIRE_AGE", ERatingLevel.Critical, new RatingNote(dotAgeText), false));
                    }
                        
                    else if (dotAgeInYears >= ratingParams.MarginalDotYearAge && ratingParams.MarginalDotYearAge > 0)
                    {
                        ResourceText dotAgeText = new ResourceText(Core.Properties.Strings.ResourceManager, "DotAgeXMarginal", new string[] { ratingParams.MarginalDotYearAge.ToString() });
                        tire.Rating.VisualInspections.Add(new VisualInspection("TIRE_AGE", ERatingLevel.Marginal, new RatingNote(dotAgeText), false));
                    }

                    else
                    {
                        // An age below both active thresholds removes the TIRE_AGE entry.
                        tire.Rating.VisualInspections.Remove("TIRE_AGE");
                    }                    
                }

                else if(tire.Rating.VisualInspections.Any(vi => vi.InternID.Equals("TIRE_AGE") && !vi.Manually))
                {
                    // With the age check off, the entry is removed only when a TIRE_AGE entry that
                    // was not set manually exists.
                    tire.Rating.VisualInspections.Remove("TIRE_AGE");
                }

                // Rdks
                tireMap.Rating.VisualInspections.Remove("RDKS");
                // The RDKS entry has already been removed on every call. A Replace status then
                // adds a Marginal TPMS entry, and any other status removes an existing TPMS entry.
                if (tireMap.RdksStatus == ERdksStatus.Replace)
                {
                    ERatingLevel ratingLevel = ERatingLevel.Marginal;
                    RatingNote note = new RatingNote() { InfoText = new ResourceText(Strings.ResourceManager, "ReplaceRdks"), RecommendationText = new ResourceText(Core.Properties.Strings.ResourceManager, "ReplaceOneOrMoreRdks") };

                    tire.Rating.VisualInspections.Add(new VisualInspection("TPMS", new ResourceText(Core.Properties.Strings.ResourceManager, "Rdks"), ratingLevel, note, true));
                }
                else
                {
                    // The TPMS entry is looked up by InternID and removed as an item, unlike the
                    // string-based removals above.
                    var item = tire.Rating.VisualInspections.FirstOrDefault(vi => vi.InternID == "TPMS");
                    if (item != null)
                        tire.Rating.VisualInspections.Remove(item);
                }
            }
        }
    }
}
