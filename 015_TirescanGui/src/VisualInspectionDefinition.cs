/*
 * Holds one bindable definition of a visual inspection: a preset id, an internal id, a display
 * name, and for each of three rating levels an enabled flag with button text, description text and
 * recommendation. Each property setter raises PropertyChanged with its own name, so a bound view
 * updates whenever a field is assigned, even to the value it already has.
 * TryCreateVisualInspection turns the definition into a VisualInspection for one rating level,
 * using that level's text and recommendation only when the level is enabled. GetUserFriendlyName
 * and ToString give readable labels, with the internal id standing in for a blank display name.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Tirescan.Data;

namespace Tirescan.Gui
{
    public class VisualInspectionDefinition : INotifyPropertyChanged
    {
        #region Fields
        private bool enabled;
        private int presetId;
        private DynamicText displayName;
        /// <summary>
        /// Backs InternID; the change notification uses the property name "InternID", not the field
        /// name.
        /// </summary>
        private string uniqueName;
        /// <summary>
        /// All three rating levels start disabled, so TryCreateVisualInspection returns false until
        /// one is switched on.
        /// </summary>
        private bool infoEnabled = false;
        private DynamicText infoBtnText;
        private DynamicText infoText;
        private DynamicText infoRecommendation;
        private bool marginalEnabled = false;
        private DynamicText marginalBtnText;
        private DynamicText marginalText;
        private DynamicText marginalRecommendation;
        private bool criticalEnabled = false;
        private DynamicText criticalBtnText;
        private DynamicText criticalText;
        private DynamicText criticalRecommendation;
        #endregion
        #region Properties
        public bool Enabled { get => enabled; set { enabled = value; RaisePropertyChanged("Enabled"); } }
        public int PresetId { get => presetId; set { presetId = value; RaisePropertyChanged("PresetId"); } }
        /// <summary>
        /// Assigning null throws NullReferenceException and leaves the current display name
        /// unchanged, with no notification raised.
        /// </summary>
        public DynamicText DisplayName { get => displayName; set { displayName = value ?? throw new NullReferenceException("The name of the visual inspection must not be null."); RaisePropertyChanged("DisplayName"); } }
        public string InternID { get => uniqueName; set { uniqueName = value; RaisePropertyChanged("InternID"); } }
        public bool InfoEnabled { get => infoEnabled; set { infoEnabled = value; RaisePropertyChanged("InfoEnabled"); } }
        public DynamicText InfoBtnText { get => infoBtnText; set { infoBtnText = value; RaisePropertyChanged("InfoBtnText"); } }
        public DynamicText InfoText { get => infoText; set { infoText = value; RaisePropertyChanged("InfoText"); } }
        public DynamicText InfoRecommendation { get => infoRecommendation; set { infoRecommendation = value; RaisePropertyChanged("InfoRecommendation"); } }
        public bool MarginalEnabled { get => marginalEnabled; set { marginalEnabled = value; RaisePropertyChanged("MarginalEnabled"); } }
        public DynamicText MarginalBtnText { get => marginalBtnText; set { marginalBtnText = value; RaisePropertyChanged("MarginalBtnText"); } }
        public DynamicText MarginalText { get => marginalText; set { marginalText = value; RaisePropertyChanged("MarginalText"); } }
        public DynamicText MarginalRecommendation { get => marginalRecommendation; set { marginalRecommendation = value; RaisePropertyChanged("MarginalRecommendation"); } }
        public bool CriticalEnabled { get => criticalEnabled; set { criticalEnabled = value; RaisePropertyChanged("CriticalEnabled"); } }
        public DynamicText CriticalBtnText { get => criticalBtnText; set { criticalBtnText = value; RaisePropertyChanged("CriticalBtnText"); } }
        public DynamicText CriticalText { get => criticalText; set { criticalText = value; RaisePropertyChanged("CriticalText"); } }
        public DynamicText CriticalRecommendation { get => criticalRecommendation; set { criticalRecommendation = value; RaisePropertyChanged("CriticalRecommendation"); } }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Info maps to the Info members, Marginal to the Marginal members and Bad to the Critical
        /// members; any other level, or a disabled one, returns false with a null result. For
        /// example, Bad with CriticalEnabled false returns false.
        /// </summary>
        public bool TryCreateVisualInspection(ERatingLevel ratingLevel, bool manually, out VisualInspection createdVisualInspection)
        {
            RatingNote? note;
            if (ratingLevel == ERatingLevel.Info && InfoEnabled)
            {
                note = new RatingNote(InfoText, InfoRecommendation);
            }
            else if (ratingLevel == ERatingLevel.Marginal && MarginalEnabled)
            {
                note = new RatingNote(MarginalText, MarginalRecommendation);
            }
            else if (ratingLevel == ERatingLevel.Bad && CriticalEnabled)
            {
                note = new RatingNote(CriticalText, CriticalRecommendation);
            }
            else
            {
                createdVisualInspection = null;
                return false;
            }
            // Each branch that reaches this line has assigned note, so casting it to RatingNote
            // does not meet an unassigned value.
            createdVisualInspection = new VisualInspection(InternID, DisplayName, ratingLevel, (RatingNote)note, manually);

            return true;
        }

        public string GetUserFriendlyName()
        {
            // Relies on an explicit conversion from DynamicText to string; an empty or
            // whitespace-only result falls back to InternID.
            string name = (string)DisplayName;

            if (string.IsNullOrWhiteSpace(name))
            {
                name = InternID;
            }

            return name;
        }

        /// <summary>
        /// CallerMemberName would supply the caller's name, but every setter here passes its
        /// property name as a literal.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Gives a one-line summary with the internal id, the display name and the three level
        /// flags, without any of the texts.
        /// </summary>
        public override string ToString()
        {
            return $"ID: \"{InternID}\", Display name: \"{DisplayName}\", Info: {InfoEnabled}, MarginalEnabled: {MarginalEnabled}, CriticalEnabled: {CriticalEnabled}";
        }
    }
}
