/*
 * Holds one tire's descriptive data (article, size, labels, indices, pressure, flags,
 * original-equipment labels) on top of the map data from BaseTireMap, plus an ordered list of
 * tread segments. Each property setter calls the RaisePropertyChanged override. That override
 * reads the TireData and DefaultValue attributes by reflection and keeps a set of names of values
 * that differ from their defaults. Custom properties feed the same set under a prefixed name, and
 * IsTireDataSpecified follows whether the set is empty. The segment methods set the parent link,
 * raise add, remove and changed events, and mark the map as changed. Further helpers edit
 * original-equipment labels through their short keys and edit the space-separated
 * additional-labels string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using LANNELIO;

namespace Tirescan.Data
{
    /// <summary>
    /// Tire data properties carry TireData and usually DefaultValue attributes.
    /// RaisePropertyChanged and RemoveTireData read both by reflection. A TireData property without
    /// DefaultValue is added to the specified set on every change, and RemoveTireData resets it to
    /// null.
    /// </summary>
    [Serializable()]
    public class TireMap : BaseTireMap
    {

//
//*****             TIRE DATA             *****//
//
//Make sure to set the EffectsTireDataChanged parameter for each Property


        #region Tire data

        /*----- String values -----*/

        protected const string CUSTOM_PROP_TIRE_DATA_PREFIX = "@CUSTOM_PROP@";

        string _articleId;
        /// <summary>
        /// These three events are raised inside their setters before RaisePropertyChanged runs, and
        /// only when the value actually changes.
        /// </summary>
        public event EventHandler SeasonChanged;
        public event EventHandler RimTypeChanged;
        public event EventHandler RdksStatusChanged;

        [DefaultValue(null)]
        [TireData]
        public string ArticleId
        {
            get { return _articleId; }
            set
            {
                // Plain string equality, so switching between null and "" counts as a change and
                // raises an event. The string setters below follow the same pattern.
                if (value != ArticleId)
                {
                    _articleId = value;
                    RaisePropertyChanged();
                }
            }
        }

        string _tireSize;
        [DefaultValue(null)]
        [Bindable(true)]
        [TireData]
        public string TireSize
        {
            get { return _tireSize; }
            set
            {
                if (value != TireSize)
                {
                    _tireSize = value;
                    RaisePropertyChanged();
                }
            }
        }

        string _additionalLabels;
        [DefaultValue(null)]
        [Bindable(true)]
        [TireData]
        public string AdditionalLabels
        {
            get { return _additionalLabels; }
            set
            {
                if (value != _additionalLabels)
                {
                    _additionalLabels = value;
                    RaisePropertyChanged();
                }
            }
        }

        string _manufacturer;
        [DefaultValue(null)]
        [Bindable(true)]
        [TireData]
        public string Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                if (value != _manufacturer)
                {
                    _manufacturer = value;
                    RaisePropertyChanged();
                }
            }
        }

        string _model;
        [DefaultValue(null)]
        [TireData]
        public string Model
        {
            get { return _model; }
            set
            {
                if (value != _model)
                {
                    _model = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// EffectsTireDataChanged is false, so a season change still raises TireDataChanged but
        /// never adds to or removes from the specified set. A season alone therefore never makes
        /// IsTireDataSpecified true.
        /// </summary>
        ETireSeasons _season = ETireSeasons.None;
        [DefaultValue(ETireSeasons.None)]
        [TireData(EffectsTireDataChanged = false)]
        public ETireSeasons Season
        {
            get { return _season; }
            set
            {
                if (value != Season)
                {
                    _season = value;
                    SeasonChanged?.Invoke(this, EventArgs.Empty);
                    RaisePropertyChanged();
                }
            }
        }

        public string _dot;
        [DefaultValue(null)]
        [TireData]
        public string Dot
        {
            get { return _dot; }
            set
            {
                if (value != _dot)
                {
                    _dot = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string _speedIndex;
        [DefaultValue(null)]
        [TireData]
        public string SpeedIndex
        {
            get { return _speedIndex; }
            set
            {
                if (value != _speedIndex)
                {
                    _speedIndex = value;
                    RaisePropertyChanged();
                }
            }
        }

        public string _loadIndex;
        [DefaultValue(null)]
        [TireData]
        public string LoadIndex
        {
            get { return _loadIndex; }
            set
            {
                if (value != _loadIndex)
                {
                    _loadIndex = value;
                    RaisePropertyChanged();
                }
            }
        }

        ERimType _rimType;
        [DefaultValue(ERimType.NotSpecified)]
        [TireData]
        public ERimType RimType
        {
            get { return _rimType; }
            set
            {
                if (value != RimType)
                {
                    _rimType = value;
                    RimTypeChanged?.Invoke(this, EventArgs.Empty);
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// NaN means no pressure. Boxed float Equals treats NaN as equal to NaN, so
        /// RaisePropertyChanged keeps NaN out of the specified set, while a value such as 2.5f is
        /// added.
        /// </summary>
        float _pressure = float.NaN;
        [DefaultValue(float.NaN)]
        [Bindable(true)]
        [TireData]
        public float Pressure
        {
            get { return _pressure; }
            set
            {
                // NaN compares unequal to itself, so assigning NaN while the value is already NaN
                // still enters the block and raises the change again.
                if (value != Pressure)
                {
                    _pressure = value;
                    RaisePropertyChanged();
                }
            }
        }

        string _rimDesignation;
        [DefaultValue(null)]
        [Bindable(true)]
        [TireData]
        public string RimDesignation
        {
            get { return _rimDesignation; }
            set
            {
                if (value != _rimDesignation)
                {
                    _rimDesignation = value;
                    RaisePropertyChanged();
                }
            }
        }

        bool _hasRunFlat;
        [DefaultValue(false)]
        [TireData]
        public bool HasRunFlat
        {
            get { return _hasRunFlat; }
            set
            {
                if (value != _hasRunFlat)
                {
                    _hasRunFlat = value;
                    RaisePropertyChanged();
                }
            }
        }

        bool _hasSealInside;
        [DefaultValue(false)]
        [TireData]
        public bool HasSealInside
        {
            get { return _hasSealInside; }
            set
            {
                if (value != _hasSealInside)
                {
                    _hasSealInside = value;
                    RaisePropertyChanged();
                }
            }
        }

        bool _hasStuds;
        [DefaultValue(false)]
        [TireData]
        public bool HasStuds
        {
            get { return _hasStuds; }
            set
            {
                if (value != _hasStuds)
                {
                    _hasStuds = value;
                    RaisePropertyChanged();
                }
            }
        }

        bool _hasNoiseCanceling;
        [DefaultValue(false)]
        [TireData]
        public bool HasNoiseCancelling
        {
            get { return _hasNoiseCanceling; }
            set
            {
                if (value != _hasNoiseCanceling)
                {
                    _hasNoiseCanceling = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts as an empty array, and the setter replaces null with an empty array, so readers
        /// never see null here.
        /// </summary>
        string[] _originalEquipmentLabel = new string[0];

        public event EventHandler OriginalEquipmentLabelsChanged;

        /// <summary>
        /// The default is declared as null, but an empty array is also treated as not specified,
        /// because RaisePropertyChanged removes values that are empty enumerables.
        /// </summary>
        [DefaultValue(null)]
        [TireData]
        public string[] OriginalEquipmentLabels
        {
            get { return _originalEquipmentLabel; }
            set
            {
                // This is a reference comparison. A new array with the same contents counts as a
                // change, but an existing array edited in place and assigned again does not.
                if (value != OriginalEquipmentLabels)
                {
                    _originalEquipmentLabel = value ?? new string[0];
                    OriginalEquipmentLabelsChanged?.Invoke(this, EventArgs.Empty);
                    RaisePropertyChanged();
                }
            }
        }

        string _comment;

        [DefaultValue(null)]
        [Bindable(true)]
        [TireData]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (value != _comment)
                {
                    _comment = value;
                    RaisePropertyChanged();
                }
            }
        }

        string _rdksId;
        [DefaultValue(null)]
        [TireData]
        public string RdksId
        {
            get { return _rdksId; }
            set
            {
                if (value != RdksId)
                {
                    _rdksId = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// There is no TireData attribute, so the override below does no tire-data bookkeeping or
        /// TireDataChanged for this property, and RemoveTireData does not reset it.
        /// </summary>
        ERdksStatus _rdksStatus = ERdksStatus.Unset;
        [DefaultValue(ERdksStatus.Unset)]
        public ERdksStatus RdksStatus
        {
            get { return _rdksStatus; }
            set
            {
                if (value != RdksStatus)
                {
                    _rdksStatus = value;
                    RdksStatusChanged?.Invoke(this, EventArgs.Empty);
                    RaisePropertyChanged();
                }
            }
        }

        /*----- TireMapSegments -----*/
        protected List<TireMapSegment> segments = new List<TireMapSegment>();

        /// <summary>
        /// Returns a copy, so editing the array does not change the map. Use the insert and remove
        /// methods so that events fire.
        /// </summary>
        public TireMapSegment[] TreadSegments => segments.ToArray();

        #endregion Tire data


        #region Tire data specified

        public event EventHandler TireSegmentsChanged;
        public event TireMapSegmentEventHandler TireSegmentAdded;
        public event TireMapSegmentEventHandler TireSegmentRemoved;
        public event PropertyChangedEventHandler TireDataChanged;
        public event EventHandler TireDataSpecifiedChanged;

        /// <summary>
        /// Eine Liste aller TireInfos, die vom Benutzer angepasst wurden
        /// </summary>
        protected HashSet<string> TireDataSpecifiedList { get; } = new HashSet<string>();

        bool _isTireDataSpecified;
        [DefaultValue(false)]
        public bool IsTireDataSpecified
        {
            get { return _isTireDataSpecified; }
            // Private, so the value is only derived through UpdateTireDataSpecified. Passing true
            // for ignoreHasChanges keeps this derived flag from changing HasChanges itself, as far
            // as the base honours that argument. The property has no TireData attribute, so the
            // override stops after the base call.
            private set
            {
                if (value != _isTireDataSpecified)
                {
                    _isTireDataSpecified = value;
                    RaisePropertyChanged(nameof(IsTireDataSpecified), true);
                    TireDataSpecifiedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        #endregion Tire data specified


        #region Static

        /// <summary>
        /// Builds a new instance on every access, so changing the result never affects another
        /// caller's Empty.
        /// </summary>
        public static TireMap Empty
        {
            get { return new TireMap(); }
        }

        #endregion Static


        #region Constructors

        public TireMap()
        {
            // Any change to the measure points marks the map as changed.
            this.MeasurePoints.MeasurePointsChanged += delegate
            {
                HasChanges = true;
            };

            // All three custom-property events end in HandleCustomPropertyChanged, which keeps the
            // prefixed names in the specified set.
            CustomProperties.PropertyValueChanged += CustomProperties_PropertyValueChanged;
            CustomProperties.PropertyRemoved += CustomProperties_PropertyRemoved;
            CustomProperties.CollectionChanged += CustomProperties_CollectionChanged;
        }

        public TireMap(IMapProject project) : this()
        {
            Project = project;
            // Cleared after Project is assigned, so a map built for a project starts out
            // unchanged.
            HasChanges = false;
        }

        #endregion Constructors


        #region Methods


        //
        //*****            New methods            *****//
        //


        #region Map

        public override void Clear()
        {
            // The base map is cleared first, then the rating. The tire data and segments are not
            // touched here.
            base.Clear();
            Rating.Clear(false);
        }

        /// <summary>
        /// Gibt alle TireMaps zurück
        /// </summary>
        /// <returns></returns>
        public BaseTireMap[] GetAllSegmentsIncludePrimary()
        {
            // The primary map is at index 0 and the segments follow in order, so segment i sits at
            // index i + 1 of the result.
            List<BaseTireMap> ret = new List<BaseTireMap> { this };
            ret.AddRange(segments);
            return ret.ToArray();
        }

        #endregion Map


        #region TireSegment methods

        /// <summary>
        /// Gibt den Index zurück, an dem sich das gegebenen TireSegment befindet
        /// </summary>
        /// <param name="tireMapSegment"></param>
        /// <returns></returns>
        public int IndexOfTireSegment(TireMapSegment tireMapSegment)
        {
            return segments.IndexOf(tireMapSegment);
        }

        /// <summary>
        /// Fügt an den angegebenen Index ein TireSegment hinzu
        /// </summary>
        /// <param name="index">Index in die TireSegments Liste</param>
        /// <param name="tireMapSegment">Das hinzuzufügende TireSegement</param>
        public void InsertTireSegment(int index, TireMapSegment tireMapSegment)
        {
            // Index may equal Count, which means append. Out-of-range, null, or a segment already
            // at that index is ignored without events. For example, with [A,B], inserting B at 1
            // does nothing.
            if (index < 0 || index > segments.Count || tireMapSegment == null || IndexOfTireSegment(tireMapSegment) == index)
                return;

            // The parent is set on every insert, including moves of a segment already in the list.
            tireMapSegment.ParentTire = this;

            // If Remove succeeds the segment was already present and this is a move, so only a new
            // segment raises TireSegmentAdded.
            bool fSegmentAdded = !segments.Remove(tireMapSegment);
            // Removing a moved segment shrinks the list, so the index is clamped. With [A,B,C],
            // moving A to 3 gives [B,C] and then Min(3,2) = 2, so the result is [B,C,A].
            segments.Insert(Math.Min(index, segments.Count), tireMapSegment);

            if (fSegmentAdded)
            {
                TireSegmentAdded?.Invoke(this, new TireMapSegmentEventArgs(tireMapSegment));
            }

            // TireSegmentsChanged and HasChanges fire for both new segments and moves.
            RaiseOnTireSegmentChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fügt ein TireSegment hinzu, an den in den <see cref="TreadSegments"/> angehängt wird
        /// </summary>
        /// <param name="tireSegment">Das hinzuzufügende TireSegment</param>
        public void AddTireSegment(TireMapSegment tireSegment)
        {
            if (tireSegment != null)
            {
                // Goes through InsertTireSegment with the same rules, so adding a segment that is
                // already present moves it to the end.
                this.InsertTireSegment(segments.Count, tireSegment);
            }
        }

        /// <summary>
        /// Entfernt das gegebene TireSegment aus der Liste, sofern darin befindlich
        /// </summary>
        /// <param name="tireSegment">Das zu entfernende TireSegment</param>
        /// <returns>true, falls das TireSegment gefunden un entfernt wurde, sonst false</returns>
        public bool RemoveTireSegment(TireMapSegment tireSegment)
        {
            // IndexOf returns -1 for a missing or null segment, which the index overload rejects
            // with false.
            return RemoveTireSegment(segments.IndexOf(tireSegment));
        }

        /// <summary>
        /// Entfernt das TireSegment am angegebenen Index
        /// </summary>
        /// <param name="index">Index an dem das TireSegment entfernt werden soll</param>
        /// <returns>true, falls das Entfernen erfolgreich war, sonst false</returns>
        public bool RemoveTireSegment(int index)
        {
            // Only 0..Count-1 is valid, so an empty list always returns false.
            if (index < 0 || index > segments.Count - 1)
                return false;

            // The event args are built before removal, while segments[index] still refers to the
            // segment being removed.
            TireMapSegmentEventArgs args = new TireMapSegmentEventArgs(segments[index]);
            segments.RemoveAt(index);
            TireSegmentRemoved?.Invoke(this, args);
            RaiseOnTireSegmentChanged(EventArgs.Empty);
            return true;
        }

        #endregion TireSegment methods


        #region TireInfo

        /// <summary>
        /// Überspielt alle Reifeninfos und setzt sie auf die Standardwerte
        /// </summary>
        public void RemoveTireData()
        {
            // Each property gets its DefaultValue, or null if it has none, through its setter.
            // This raises the usual change events and removes each name from the specified set.
            // GetType() means TireData properties of subclasses are reset too.
            foreach (PropertyInfo property in GetAllTireDataProperties())
            {
                if (property.GetCustomAttribute(typeof(DefaultValueAttribute), false) is DefaultValueAttribute _attr)
                    property.SetValue(this, _attr.Value);
                else
                    property.SetValue(this, null);
            }

            // Custom properties are blanked by setting StringValue to an empty string; they are
            // not removed from the collection.
            foreach (CustomPropertyBase customProperty in CustomProperties)
            {
                customProperty.StringValue = string.Empty;
            }
        }

        /// <summary>
        /// Returns an array of all properties with the Attribute TireDataAttribute
        /// </summary>
        /// <returns></returns>
        protected PropertyInfo[] GetAllTireDataProperties()
        {
            // Uses the runtime type, and inherit is true, so attributes on overridden properties
            // in subclasses are found as well.
            return GetType().GetProperties().Where(property => property.GetCustomAttribute(typeof(TireDataAttribute), true) != null).ToArray();
        }

        #endregion TireInfo


        #region Original equipment

        /// <summary>
        /// Dst method attempts to create a Dot object and sets the out
        /// argument to the object if success. If no parsing was possible, the
        /// out argument is null
        /// </summary>
        /// <param name="dot"></param>
        /// <returns></returns>
        public bool TryCreateDot(out LANNELIO.Dot dot)
        {
            // Parsing of the Dot string is left entirely to LANNELIO.Dot.TryParseDot.
            return LANNELIO.Dot.TryParseDot(this.Dot, out dot, false);
        }

        /// <summary>
        /// Determines the age of the tire based on the year extracted from
        /// the DOT property. If the associated data set has no DOT
        /// property or the DOT's year is invalid, it returns -1.
        /// </summary>
        /// <returns></returns>
        public int GetAgeByDotInYears()
        {
            // Returns -1 when the DOT text does not parse or the parsed date is not plausible;
            // otherwise returns the year difference computed by Dot.
            if (!TryCreateDot(out LANNELIO.Dot dot) || !dot.IsPlausible)
                return -1;
            return dot.GetDotYearDiff();
        }

        public void AddOriginalEquipmentLabels(IEnumerable<string> labels)
        {
            // A null or empty input returns at once, without raising any events.
            if (labels == null || !labels.Any())
                return;

            foreach (string label in labels)
            {
                // Removing first moves labels that are being re-added to the end. Because removal
                // also matches by short key, an existing variant with the same short key is
                // dropped too. Each successful removal assigns OriginalEquipmentLabels and raises
                // its events.
                RemoveOriginalEquipmentLabel(label);
            }

            var newItems = OriginalEquipmentLabels.ToList();
            newItems.AddRange(labels);

            // Distinct drops duplicates within the input. For example, with current [X] and input
            // [X,Y,Y], X is removed first and the result is [X,Y], assigned in one step.
            this.OriginalEquipmentLabels = newItems.Distinct().ToArray();
        }

        public void AddOriginalEquipmentLabel(string label)
        {
            AddOriginalEquipmentLabels(new string[] { label });
        }

        /// <summary>
        /// Removes label from the internal collection. The 'label' parameter can either be a full length
        /// label (e.g. 'ContiContact2PlusExtra') or a shortkey (e.g.'CONTAC2+eXT')
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public bool RemoveOriginalEquipmentLabel(string label)
        {
            // Null, empty or whitespace labels return false without changing anything.
            if (string.IsNullOrWhiteSpace(label))
                return false;

            var fReturn = false;
            List<string> currentLabels = OriginalEquipmentLabels.ToList();
            // List.Remove matches exactly and case-sensitively, and removes only the first
            // occurrence. If that fails and the label maps to a short key, every stored label with
            // the same key is removed instead.
            fReturn = currentLabels.Remove(label);

            if (fReturn)
                OriginalEquipmentLabels = currentLabels.ToArray();

            else if (OemTireShortLabels.TryGetShortKey(label, out string key))
                fReturn = RemoveOriginalEquipmentLabelByShortKey(key);

            return fReturn;
        }

        /// <summary>
        /// Removes one or several entry from the internal collection based on
        /// the short key identifier.
        /// </summary>
        /// <param name="shortKeyToDelete"></param>
        /// <returns></returns>
        public bool RemoveOriginalEquipmentLabelByShortKey(string shortKeyToDelete)
        {
            if (string.IsNullOrWhiteSpace(shortKeyToDelete)) return false;

            var fReturn = false;

            List<string> currentLabels = OriginalEquipmentLabels.ToList();
            // The loop runs over a snapshot array because currentLabels is modified inside it.
            foreach (var label in currentLabels.ToArray())
            {
                // Stored labels without a short key are never matched. The key comparison ignores
                // case.
                if (OemTireShortLabels.TryGetShortKey(label, out string key) &&
                    shortKeyToDelete.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                {
                    currentLabels.Remove(label);
                    fReturn = true;
                }
            }

            // Assigned only when something was removed, so a miss raises no change events.
            if (fReturn)
                OriginalEquipmentLabels = currentLabels.ToArray();

            return fReturn;
        }

        /// <summary>
        /// Receives a collection of strings and returns a comma seperated string of all
        /// the entries. If the 'userFriendly' parameter is set to true, the method will applies
        /// the name mapping to shortkeys (e.g. 'Contact2Plus' to 'Continental ContactFk2Plus')
        /// and will inlude any additional text. If the 'userFriendly' parameter is set to false,
        /// the method only apply short key mapping and will not process additional texts.
        /// </summary>
        /// <param name="labelStrings"></param>
        /// <param name="userFriendly"></param>
        /// <returns></returns>
        public static string CreateOriginalEquipmentLabelString(IEnumerable<string> labelStrings, bool userFriendly)
        {
            string str = string.Empty;
            // A null input is treated as empty and yields "".
            foreach (string item in labelStrings ?? new string[0])
            {
                // With userFriendly, every item goes through GetUserFriendlyName. Otherwise an
                // item is replaced by its short key, or kept as is when it has none.
                if (userFriendly)
                    str += OemTireShortLabels.GetUserFriendlyName(item);
                else
                {
                    if (OemTireShortLabels.TryGetShortKey(item, out string shortKey))
                    {
                        str += shortKey;
                    }
                    else
                    {
                        str += item;
                    }
                }
                str += ", ";
            }
            // Strips the trailing separator. For example, [A,B] builds "A, B, ", which becomes "A,
            // B". This also trims any spaces or commas at the end of the last item itself.
            return str.TrimEnd(' ').TrimEnd(',');
        }

        /// <summary>
        /// Create a comma seperated string from the OriginalEquipmentLabels collection
        /// using the given 'userFriendly' parameter.
        /// </summary>
        /// <returns></returns>
        public string CreateOriginalEquipmentLabelString(bool userFriendly)
        {
            return CreateOriginalEquipmentLabelString(OriginalEquipmentLabels, userFriendly);
        }

        #endregion Original equipment


        #region Additional label

        /// <summary>
        /// Fügt den angegebenen String hinzu
        /// </summary>
        /// <param name="labelToAdd">Der hinzuzufügende String (kann auch Leerzeichen enthalten)</param>
        /// <returns>Die Stelle, an der der String hinzugefügt wurde, falls nichts hinzugefügt wurde, -1</returns>
        public int AddAdditionalLabel(string labelToAdd)
        {
            // The search is whole-word and case-insensitive. With "XL RF", adding "rf" returns -1
            // and changes nothing.
            if (GetAdditionalLabelPos(labelToAdd, out _) > -1)
                return -1;

            // A single space separates the new label from existing text. For example, "XL" plus
            // "RF" gives current "XL " with length 3, so the result is "XL RF" and the method
            // returns 3.
            string current = AdditionalLabels ?? "";
            if (!string.IsNullOrWhiteSpace(current))
                current += " ";

            int erg = current.Length;
            AdditionalLabels = current + labelToAdd;

            return erg;
        }

        /// <summary>
        /// Entfernt den angegebenen String aus den ZusatzLabels
        /// </summary>
        /// <param name="labelToRemove">Der zu entfernde String (kann auch Leerzeichen enthalten)</param>
        /// <returns>True, falls das Entfernen funktioniert hatte, sonst false</returns>
        public bool RemoveAdditionalLabel(string labelToRemove)
        {
            int stringLength;
            // Only the first whole-word, case-insensitive match is removed.
            int pos = GetAdditionalLabelPos(labelToRemove, out stringLength);
            if (pos > -1)
            {
                // For example, removing "RF" from "XL RF M+S" finds pos 3 and length 2 and leaves
                // "XL  M+S". The separator at pos 3 is then dropped, giving "XL M+S".
                string strReturn = AdditionalLabels.Remove(pos, stringLength);

                // When the label was last, pos equals the new length and there is no following
                // separator. For example, "XL RF M+S" minus "M+S" leaves "XL RF ", which Trim
                // reduces to "XL RF".
                if (pos < strReturn.Length)
                {
                    char c = strReturn[pos];

                    if (new char[] { ' ', ',', ';' }.Contains(c))
                        strReturn = strReturn.Remove(pos, 1);
                }

                // Trim removes a leftover separating space when the first or last label was
                // removed.
                AdditionalLabels = strReturn.Trim();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ermittelt den Index in <see cref="AdditionalLabels"/> eines angegebenen Teilstrings
        /// </summary>
        /// <param name="labelToSearch">Der zu suchende Teilstring</param>
        /// <param name="length"></param>
        /// <returns>Der Index des Teilstrings, falls nicht gefunden -1</returns>
        public int GetAdditionalLabelPos(string labelToSearch, out int length)
        {
            // The label is escaped, so regex metacharacters in it are matched literally. The
            // lookarounds forbid word characters directly before and after, so the match is
            // case-insensitive and on whole words only.
            Match match = Regex.Match(AdditionalLabels ?? "", "(?<!\\w)" + Regex.Escape(labelToSearch ?? "") + "(?!\\w)", RegexOptions.IgnoreCase);

            if (!match.Success)
            {
                // On failure the out length is 0, so callers that check for -1 never use it.
                length = 0;
                return -1;
            }

            // Returns the length of the text actually matched, which is what RemoveAdditionalLabel
            // cuts from the string.
            length = match.Length;
            return match.Index;
        }

        #endregion Additional label


        #region Private methods

        /// <summary>
        /// The event is raised first, and only then is the map marked as changed.
        /// </summary>
        protected void RaiseOnTireSegmentChanged(EventArgs e)
        {
            TireSegmentsChanged?.Invoke(this, e);
            HasChanges = true;
        }

        #endregion Private methods

        /// <summary>
        /// Returns a snapshot copy. Custom property entries carry the CUSTOM_PROP_TIRE_DATA_PREFIX
        /// prefix.
        /// </summary>
        public string[] GetAllSpecifiedTireInfos()
        {
            return TireDataSpecifiedList.ToArray();
        }


        /// <summary>
        /// Runs the base change handling first. Then, for TireData properties only, it updates the
        /// specified set, refreshes IsTireDataSpecified and raises TireDataChanged. Names that
        /// match no public property, or properties without TireData, stop after the base call.
        /// </summary>
        public override void RaisePropertyChanged([CallerMemberName] string propertyName = "", bool ignoreHasChanges = false)
        {
            base.RaisePropertyChanged(propertyName, ignoreHasChanges);

            // The lookup is by name on the runtime type, so it relies on CallerMemberName or the
            // caller passing the exact property name.
            PropertyInfo _property = this.GetType().GetProperty(propertyName);
            if (_property != null)
            {
                if (_property.GetCustomAttribute(typeof(TireDataAttribute), true) is TireDataAttribute _attr)
                {
                    // When this is false the set is not updated, but the flag is still refreshed
                    // and TireDataChanged is still raised below.
                    if (_attr.EffectsTireDataChanged)
                    {
                        if (_property.GetCustomAttribute(typeof(DefaultValueAttribute), false) is DefaultValueAttribute defaultValueAttr)
                        {
                            object value = _property.GetValue(this);

                            // A value equal to its default, such as false for HasRunFlat,
                            // NotSpecified for RimType, or NaN for Pressure, counts as not
                            // specified.
                            if ((value == null && defaultValueAttr.Value == null) ||
                                (value != null && value.Equals(defaultValueAttr.Value)))
                            {
                                TireDataSpecifiedList.Remove(propertyName);
                            }
                            else if (value != null &&
                                       !(value is string string1 && string.IsNullOrEmpty(string1)) &&
                                       !((value is System.Collections.IEnumerable enumerable) && !enumerable.Cast<object>().Any()))
                            {
                                // Any other non-null value is specified unless it is an empty
                                // string or an empty collection. For example, "" for Model or an
                                // empty OriginalEquipmentLabels array is removed instead.
                                TireDataSpecifiedList.Add(propertyName);

                            }
                            else
                            {
                                TireDataSpecifiedList.Remove(propertyName);
                            }
                        }
                        else
                        {
                            // With no DefaultValue there is nothing to compare against, so any
                            // change marks the property as specified.
                            TireDataSpecifiedList.Add(propertyName);
                        }
                    }

                    // The flag is refreshed before TireDataChanged, so handlers already see the
                    // updated IsTireDataSpecified.
                    UpdateTireDataSpecified();
                    TireDataChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #region CustomProperty handling

        private void CustomProperties_PropertyValueChanged(object sender, CustomPropertyEventArgs e)
        {
            // Value changes and removals are handled the same way; each one is judged only by the
            // property's HasValue.
            HandleCustomPropertyChanged(e.CustomProperty);
        }

        private void CustomProperties_PropertyRemoved(object sender, CustomPropertyEventArgs e)
        {
            HandleCustomPropertyChanged(e.CustomProperty);
        }

        private void CustomProperties_CollectionChanged(object sender, EventArgs e)
        {
            // After a collection change, every current custom property is re-evaluated.
            foreach (CustomPropertyBase customProperty in CustomProperties.GetAll())
            {
                HandleCustomPropertyChanged(customProperty);
            }
        }

        private void HandleCustomPropertyChanged(ICustomProperty customProperty)
        {
            if (customProperty != null)
            {
                string _propertyName = customProperty.Name;

                if (!string.IsNullOrEmpty(_propertyName))
                {
                    // The prefix keeps custom property names apart from real property names in the
                    // shared set.
                    _propertyName = CUSTOM_PROP_TIRE_DATA_PREFIX + _propertyName;

                    // HashSet Add and Remove ignore duplicates and missing names, so repeated
                    // notifications are harmless.
                    if (customProperty.HasValue)
                    {
                        TireDataSpecifiedList.Add(_propertyName);
                    }
                    else
                    {
                        TireDataSpecifiedList.Remove(_propertyName);
                    }

                    UpdateTireDataSpecified();
                    TireDataChanged?.Invoke(this, new PropertyChangedEventArgs(_propertyName));
                }
            }
        }

        #endregion

        private void UpdateTireDataSpecified()
        {
            // True exactly when at least one tire data or custom property name is in the set. The
            // setter only raises events when the value flips.
            this.IsTireDataSpecified = TireDataSpecifiedList.Count > 0;
        }

        public override string ToString()
        {
            // The doubled braces produce literal braces around the location, giving base text
            // followed by "{location}".
            return $"{base.ToString()} {{{GetLocation()}}}";
        }

        #endregion Methods
    }

    /// <summary>
    /// Ein Argument für Events, die <see cref="TireMapSegment"/> zurückgeben
    /// </summary>
    public class TireMapSegmentEventArgs : EventArgs
    {
        /// <summary>
        /// The segment concerned. For removal events it is captured before the segment leaves the
        /// list.
        /// </summary>
        public TireMapSegment TireSegment { get; }

        public TireMapSegmentEventArgs(TireMapSegment tireSegment)
        {
            TireSegment = tireSegment;
        }
    }
}
