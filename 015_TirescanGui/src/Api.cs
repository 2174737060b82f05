/*
 * Defines the shapes that API payloads are mapped into and turns them into the application's core
 * types. A tread depth entry holds a manual and an automatic reading, and the manual one wins
 * whenever it is a non-negative number. Each entry can build a SectorAreaResult tagged with the
 * source it used. A visual inspection definition holds plain strings for its info, marginal and
 * critical levels. It is converted into a VisualInspectionDefinition with FixText wrappers, and
 * any level object that is absent becomes a disabled entry.
 */
using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Extension;
using System;
using System.Drawing.Imaging;

namespace Tirescan.Gui
{
    class Api_Tire_Rating_Parameter
    {
        /// <summary>
        /// All four thresholds start at -1, a negative value, so a threshold left unset can be told
        /// apart from any supplied depth of zero or more.
        /// </summary>
        public float marginal_tread_depth { get; set; } = -1;
        public float critical_tread_depth { get; set; } = -1;
        public float marginal_shoulder_depth { get; set; } = -1;
        public float critical_shoulder_depth { get; set; } = -1;
    }

    internal class Api_Tread_Depths
    {       
        /// <summary>
        /// Kept separately from the five slots and checked together with them in HasAnyThreadDepth.
        /// </summary>
        public int tread_depths_count { get; set; }
        
        public Api_Tread_Depth inner_shoulder { get; set; }
        public Api_Tread_Depth inner_tread { get; set; }
        public Api_Tread_Depth center_tread { get; set; }
        public Api_Tread_Depth outer_tread { get; set; }
        public Api_Tread_Depth outer_shoulder { get; set; }

        /// <summary>
        /// Both conditions must hold. A count of 3 with all five slots null gives false, and so
        /// does a count of 0 with slots filled. The slots are tested only for null, not for
        /// IsValid.
        /// </summary>
        public bool HasAnyThreadDepth => tread_depths_count > 0 && 
            (inner_shoulder != null || inner_tread != null || center_tread != null || outer_tread != null || outer_shoulder != null);
    }

    internal class Api_Tread_Depth
    {
        public float value_manually { get; set; }
        public float value_automatic { get; set; }

        /// <summary>
        /// A reading counts only when it is a real number and not negative, so NaN or -1 both mean
        /// the reading is absent.
        /// </summary>
        public bool HasValueManually => !float.IsNaN(value_manually) && value_manually >= 0;
        public bool HasValueAutomatic => !float.IsNaN(value_automatic) && value_automatic >= 0;
        public bool IsValid => HasValueManually || HasValueAutomatic;

        /// <summary>
        /// The manual reading takes precedence. Otherwise the automatic value is returned as it is,
        /// even when it too is absent, so callers check IsValid first. For example, manual -1 and
        /// automatic 7.2 gives 7.2, while manual 6.5 and automatic 7.2 gives 6.5.
        /// </summary>
        public float GetValue()
        {
            if(HasValueManually)
                return value_manually;
            else 
                return value_automatic;
        }

        /// <summary>
        /// CalcType follows the same precedence as GetValue, so the tag always names the reading
        /// that ValueRaw came from.
        /// </summary>
        public SectorAreaResult CreateSectorAreaResult() => new SectorAreaResult() { ValueRaw = GetValue(), CalcType = HasValueManually ? ECalcType.Manually : ECalcType.Automatic };
    }

    class Api_Wear
    {
        public string wear_pattern { get; set; }
        public string rating_level { get; set; }
        public Boolean? not_manually { get; set; }

    }

    public class Api_VisualInspectionDefinition
    {
        /// <summary>
        /// Defaults to true, so a payload that omits the flag yields an enabled definition.
        /// </summary>
        public bool Enabled { get; set; } = true;

        public string DisplayName { get; set; }
        public string InternID { get; set; }
        public Api_VisualInspectionDefinitionElement InfoInspection { get; set; }
        public Api_VisualInspectionDefinitionElement MarginalInspection { get; set; }
        public Api_VisualInspectionDefinitionElement CriticalInspection { get; set; }

        /// <summary>
        /// For each level, Enabled becomes false when that level object is null, and each text
        /// becomes a FixText only when its string is non-null, otherwise null. Because an element's
        /// own Enabled defaults to true, a level that is present without the flag comes out
        /// enabled.
        /// </summary>
        public VisualInspectionDefinition ConvertToVisualInspectionDefinition()
        {
            return new VisualInspectionDefinition() {   Enabled                  = this.Enabled,
                                                            InternID                = this.InternID,
                                                            DisplayName             = this.DisplayName != null ? new FixText(this.DisplayName) : null,
                                                            InfoEnabled             = this.InfoInspection?.Enabled ?? false,
                                                            InfoText                = this.InfoInspection?.InfoText != null ? new FixText(this.InfoInspection.InfoText) : null,
                                                            InfoRecommendation      = this.InfoInspection?.RecommendationText != null ? new FixText(this.InfoInspection.RecommendationText) : null,
                                                            InfoBtnText             = this.InfoInspection?.ButtonText != null ? new FixText(this.InfoInspection.ButtonText) : null,
                                                            MarginalEnabled         = this.MarginalInspection?.Enabled ?? false,
                                                            MarginalText            = this.MarginalInspection?.InfoText != null ? new FixText(this.MarginalInspection.InfoText) : null,
                                                            MarginalRecommendation  = this.MarginalInspection?.RecommendationText != null ? new FixText(this.MarginalInspection.RecommendationText) : null,
                                                            MarginalBtnText         = this.MarginalInspection?.ButtonText != null ? new FixText(this.MarginalInspection.ButtonText) : null,
                                                            CriticalEnabled         = this.CriticalInspection?.Enabled ?? false,
                                                            CriticalText            = this.CriticalInspection?.InfoText != null ? new FixText(this.CriticalInspection.InfoText) : null,
                                                            CriticalRecommendation  = this.CriticalInspection?.RecommendationText != null ? new FixText(this.CriticalInspection.RecommendationText) : null,
                                                            CriticalBtnText         = this.CriticalInspection?.ButtonText != null ? new FixText(this.CriticalInspection.ButtonText) : null ,
                                                        };
        }
    }

    public class Api_VisualInspectionDefinitionElement
    {
        public bool Enabled { get; set; } = true;

        public string InfoText { get; set; }
        public string RecommendationText { get; set; }
        public string ButtonText { get; set; }
    }
}
