namespace Tirescan.Core
{
    /// <summary>
    /// Switches and tolerances for tread depth analysis. A delta of zero or below counts as not
    /// defined, and the constructor sets both deltas to zero, so the enable flags default to true
    /// while neither tolerance is defined.
    /// </summary>
    public struct TreadDepthsAnalyseParams
    {
        private bool enableShoulderAnalysis;
        private bool enableGrooveAnalysis;
        private bool enableMaxTreadDeltaCheck;
        private float maxTreadDelta;
        private bool enableMaxShoulderToTreadDeltaCheck;
        private float maxShoulderToTreadDelta;

        /// <summary>
        /// Bestimmt, ob die Schulterfelder ausgewertet werden sollen
        /// </summary>
        public bool EnableShoulderAnalysis { readonly get => enableShoulderAnalysis; set => enableShoulderAnalysis = value; }
        
        /// <summary>
        /// Bestimmt, ob die Rillenfelder ausgewertet werden sollen
        /// </summary>
        public bool EnableGrooveAnalysis { readonly get => enableGrooveAnalysis; set => enableGrooveAnalysis = value; }

        /// <summary>
        /// Gibt an, ob die Plausibilitätsprüfung durchgeführt werden soll. 
        /// Plausibilitätsprüfung prüft, ob die Messwerte sich in einem definierten Rahmen befinden
        /// </summary>
        public bool EnablePlausibilityCheckAtTread { readonly get => enableMaxTreadDeltaCheck; set => enableMaxTreadDeltaCheck = value; }

        /// <summary>
        /// Gibt an, was für ein Rahmen die Messwerte für Plausibilitätsprüfung haben dürfen.
        /// </summary>
        public float MaxTreadDelta { readonly get => maxTreadDelta; set => maxTreadDelta = value; }

        /// <summary>
        /// A delta limit is considered set only when positive. Callers should test this before
        /// applying MaxTreadDelta, because the default is zero.
        /// </summary>
        public bool IsTreadDeltaDefined => MaxTreadDelta > 0;

        /// <summary>
        /// Gibt an, ob die Plausibilitätsprüfung im Bezug Reifenschulter zu Profil durchgeführt werden soll. 
        /// Plausibilitätsprüfung prüft, ob die Messwerte sich in einem definierten Rahmen befinden
        /// </summary>
        public bool EnablePlausibilityCheckAtShoulder { readonly get => enableMaxShoulderToTreadDeltaCheck; set => enableMaxShoulderToTreadDeltaCheck = value; }

        /// <summary>
        /// Gibt an, was für ein Rahmen die Messwerte für den Bezug der Reifenschulter zum Profil haben dürfen
        /// </summary>
        public float MaxShoulderToTreadDelta { readonly get => maxShoulderToTreadDelta; set => maxShoulderToTreadDelta = value; }

        /// <summary>
        /// Same rule as IsTreadDeltaDefined: zero or a negative value means no shoulder-to-tread
        /// limit.
        /// </summary>
        public bool IsMaxShoulderToTreadDeltaDefined => MaxShoulderToTreadDelta > 0;



        /// <summary>
        /// A parameterless struct constructor runs only when it is called explicitly. Using
        /// default(TreadDepthsAnalyseParams) leaves every flag false.
        /// </summary>
        public TreadDepthsAnalyseParams()
        {
            maxTreadDelta = 0;
            maxShoulderToTreadDelta = 0;
            enableShoulderAnalysis = true;
            enableGrooveAnalysis = true;
            enableMaxTreadDeltaCheck = true;
            enableMaxShoulderToTreadDeltaCheck = true;
        }
    }
}
