/*
 * Builds a vehicle-level rating from the per-tire ratings of a project. CreateVehicleRating first
 * counts tires rated Error or Warning and tracks the highest tire level. It then adds replacement
 * notes, an optional axle-geometry note and each tire's recommendation texts, in that order. It
 * always finishes with RateBrakingDistance. That method uses CalculateBrakingDistance, which turns
 * the worst tread depth into a braking-distance factor and maps it to a rating level.
 */
using Tirescan.Data;
using LANNELIO.Algorithms.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Tirescan.Core.Properties;

namespace Tirescan.Core;

/// <summary>
/// Provides methods for rating a <see cref="VehicleRating"></see>.
/// </summary>
public class VehicleRater
{
    /// <summary>
    /// Creates <see cref="VehicleRating"/> notes based on <see cref="ERatingLevel"/> of its tires.
    /// </summary>
    public static VehicleRating CreateVehicleRating(TireMapProject project, VehicleRatingParams ratingParams)
    {
        // An empty or missing tire list skips all notes, but the braking-distance step below still
        // runs.
        VehicleRating vehicleRating = new VehicleRating();
        if (project.Tires is { Length: > 0 })
        {
            int numWarnings = 0;
            int numErrors = 0;
            bool hasWearRecommendation = false; //flag indicating whether to display the note about checking the vehicle's axle geometry
            // Starts at -1, which remains the vehicle level when no tire has a rating; the
            // comparison below treats higher enum values as more severe.
            ERatingLevel vehicleRatingLevel = (ERatingLevel)(-1);
            
            foreach (TireMap tire in project.Tires)
            {
                TireRating? tireRating = tire.Rating;
                if (tireRating is null) continue; //no rating for this tire
                
                //update the highest rating level
                if (tireRating.GeneralRatingLevel > vehicleRatingLevel)
                    vehicleRatingLevel = tire.Rating!.GeneralRatingLevel;
                
                //count how many tires have warnings and errors
                if (tireRating.GeneralRatingLevel == ERatingLevel.Error) numErrors++;
                else if(tireRating.GeneralRatingLevel == ERatingLevel.Warning) numWarnings++;
                
                if (tireRating.WearRating.RatingLevel > ERatingLevel.None)
                {
                    // The flag is raised only when wear is rated without a specific pattern
                    // (Unknown or Normal); any other pattern leaves it untouched.
                    if (tireRating.WearRating.WearPattern is EWearPattern.Unknown || tireRating.WearRating.WearPattern is EWearPattern.Normal)
                        hasWearRecommendation = true;
                }
            }
            
            // One note covers all failing tires: exactly one gives the singular text, two or more
            // the plural, and zero adds nothing.
            if (numErrors == 1) vehicleRating.AddNote(CreateResourceText(nameof(Strings.ReplaceOneTire)));
            else if (numErrors > 1) vehicleRating.AddNote(CreateResourceText(nameof(Strings.ReplaceTires)));
             
            if (numWarnings == 1) vehicleRating.AddNote(CreateResourceText(nameof(Strings.ReplaceOneTireRecommended)));
            else if (numWarnings > 1) vehicleRating.AddNote(CreateResourceText(nameof(Strings.ReplaceTiresRecommended)));

            // The axle-geometry note is added only when the caller allows vehicle recommendations,
            // even if a tire raised the flag.
            if (ratingParams.AllowVehicleRecommendations)
            {
                if (hasWearRecommendation) vehicleRating.AddNote(new ResourceText(Data.Properties.Strings.ResourceManager, nameof(Data.Properties.Strings.VehicleRecommendationCheckAxleGeometry)));
            }

            vehicleRating.RatingLevel = vehicleRatingLevel;
            
            //go through tires by order of axle and create recommendation notes
            foreach (TireMap tire in project.Tires.OrderBy(t => t.GetLocation().Axle))
            {
                // OrderBy is stable, so tires on the same axle keep their array order when their
                // recommendation notes are appended.
                TireRating? tireRating = tire.Rating;
                if (tireRating is null) continue; //no rating for this tire

                foreach (IRating rating in tireRating.GetAllRatings())
                {
                    if (rating.Note.HasRecommendationText)
                        vehicleRating.AddNote(rating.Note.RecommendationText!);
                }
            }
        }

        RateBrakingDistance(project, vehicleRating);
        return vehicleRating;
    }

    /// <summary>
    /// Sets the value of the <see cref="VehicleRating.BrakingDistanceFactor"/> and <see cref="VehicleRating.BrakingDistanceRatingLevel"/> properties
    /// </summary>
    public static void RateBrakingDistance(TireMapProject vehicle, VehicleRating vehicleRating)
    {
        if (vehicle is null || vehicleRating is null) return;

        // NaN means no tire had a usable tread depth; that case resets the factor to 1 and the
        // level to -1.
        float brakingDistance = CalculateBrakingDistance(vehicle);
        if (!float.IsNaN(brakingDistance))
        {
            // Factors under 1.04 count as no degradation; CalculateBrakingDistance applies the
            // same clamp.
            if (brakingDistance < 1.04) brakingDistance = 1;
            vehicleRating.BrakingDistanceFactor = brakingDistance;
            // For example, 1.13 gives Warning, 1.19 gives Error, and exactly 1.07 or 1.15 stays in
            // the lower band.
            if (brakingDistance > 1.15f) vehicleRating.BrakingDistanceRatingLevel = ERatingLevel.Error;
            else if (brakingDistance > 1.07f) vehicleRating.BrakingDistanceRatingLevel = ERatingLevel.Warning;
            else vehicleRating.BrakingDistanceRatingLevel = ERatingLevel.None;
        }
        else
        {
            vehicleRating.BrakingDistanceRatingLevel = (ERatingLevel)(-1);
            vehicleRating.BrakingDistanceFactor = 1;
        }
    }

    public static float CalculateBrakingDistance(TireMapProject project)
    {
        // Returns -1 for a null project, unlike the NaN returned when no tire has usable data.
        if (project is null) return -1;
        
        //assumption: braking is at the same level for all tires
        List<float> distanceDegradations = new List<float>();
        foreach (var tire in project.Tires ?? Array.Empty<TireMap>())
        {
            // Tires without a rating or with a tread depth of -1 or less are ignored; the others
            // default to a factor of 1, which covers depths of 6 and above.
            if (tire.Rating is not null && tire.Rating.TreadDepthValue > -1)
            {
                float degradation = 1;

                // Below 3 the factor interpolates between the points (1.6, 43.8) and (3, 39.6) and
                // divides by 36.9. For example, a depth of 2.3 gives 41.7 / 36.9 ≈ 1.13.
                if (tire.Rating.TreadDepthValue < 3)
                {
                    var interpolated =
                        GeneralCalc.LinearInterpolation(1.6f, 43.8f, 3, 39.6f, tire.Rating.TreadDepthValue);
                    degradation = interpolated / 36.9f;
                }
                else if (tire.Rating.TreadDepthValue < 6)
                {
                    // Between 3 and 6 it interpolates from (3, 39.6) toward (8, 36.9). For
                    // example, a depth of 4 gives 39.06 / 36.9 ≈ 1.06, while 5.5 gives about
                    // 1.037, which is later clamped to 1.
                    var interpolated =
                        GeneralCalc.LinearInterpolation(3, 39.6f,8, 36.9f, tire.Rating.TreadDepthValue);
                    degradation = interpolated / 36.9f;
                }

                distanceDegradations.Add(degradation);
            }
        }

        if (distanceDegradations.Count == 0) return float.NaN;
        
        // Because all tires are assumed to brake equally, the worst tire alone sets the vehicle
        // factor.
        float maxDegredation = distanceDegradations.Max();
        if (maxDegredation < 1.04) maxDegredation = 1;
        
        return maxDegredation;
    }

    public static DynamicText CreateResourceText(string resourceName)
    {
        // Throws on a null name; otherwise it wraps the name together with this assembly's Strings
        // resource manager.
        ArgumentNullException.ThrowIfNull(resourceName, nameof(resourceName));
        return new ResourceText(Strings.ResourceManager, resourceName);
    }
}
