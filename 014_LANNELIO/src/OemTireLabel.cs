/*
 * Keeps a table of OEM tire short labels, each declared as a public string constant tagged with a
 * manufacturer attribute. On first use it builds, by reflection, a case-insensitive frozen lookup
 * from label text to an OemTireLabel record. The reflected field array and the lookup are cached
 * in static fields, so later calls reuse them. TryGetOemLabel, TryGetManufacturerName and
 * GetUserFriendlyName look up an exact label. TryGetShortKey scans free text for any label
 * standing as a whole word, using the private boundary helpers. Display names are the manufacturer
 * and the label joined by a space.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LANNELIO;

/// <summary>
/// OEM tire short label class.
/// </summary>
public static class OemTireShortLabels
{
    /// <summary>
    /// Cache of the reflected public static fields, filled by the first GetAllLabelFields call and
    /// returned as the same array on every later call.
    /// </summary>
    private static FieldInfo[] allFields;
    /// <summary>
    /// Lookup built on the first read of AllOemLabels; null until then.
    /// </summary>
    private static FrozenDictionary<string, OemTireLabel> _allOemLabels;

    #region OemTireShortLables
    /// <summary>
    /// Each constant below becomes one lookup entry: its string value, not its field name, is the
    /// key, and the attribute text is the manufacturer. Values must stay distinct ignoring case,
    /// because the build uses Dictionary.Add with an ordinal case-insensitive comparer, and a
    /// repeated value would throw.
    /// </summary>
    [Manufacturer("Alfa Romeo")]
    public const string AlfaRomeoAR = "AR";
    [Manufacturer("Alfa Romeo")]
    public const string AlfaRomeoARR = "ARR";
    [Manufacturer("Alpina")]
    public const string AlpinaALP = "ALP";
    [Manufacturer("Aston Martin")]
    public const string AstonMartinAM = "AM";
    [Manufacturer("Audi")]
    public const string AudiA = "A";
    [Manufacturer("Audi")]
    public const string AudiAO = "AO";
    [Manufacturer("Audi")]
    public const string AudiAO1 = "AO1";
    [Manufacturer("Audi")]
    public const string AudiAOE = "AOE";
    [Manufacturer("Audi")]
    public const string AudiAOE1 = "AOE1";
    [Manufacturer("Audi")]
    public const string AudiQuattroRE0 = "RE0";
    [Manufacturer("Audi")]
    public const string AudiQuattroRO = "RO";
    [Manufacturer("Audi")]
    public const string AudiQuattroRO1 = "RO1";
    [Manufacturer("Audi")]
    public const string AudiQuattroRO2 = "RO2";
    [Manufacturer("Bentley")]
    public const string BentleyB = "B";
    [Manufacturer("Bentley")]
    public const string BentleyB1 = "B1";
    [Manufacturer("BMW")]
    public const string BmwStar = "STAR";
    [Manufacturer("Ferrari")]
    public const string FerrariF = "F";
    [Manufacturer("Ferrari")]
    public const string FerrariF01 = "F01";
    [Manufacturer("Ferrari")]
    public const string FerrariF02 = "F02";
    [Manufacturer("Ferrari")]
    public const string FerrariF03 = "F03";
    [Manufacturer("Ferrari")]
    public const string FerrariF04 = "F04";
    [Manufacturer("Ferrari")]
    public const string FerrariK1 = "K1";
    [Manufacturer("Ferrari")]
    public const string FerrariK2 = "K2";
    [Manufacturer("Ferrari")]
    public const string FerrariK3 = "K3";
    [Manufacturer("Ford")]
    public const string FordFP = "FP";
    [Manufacturer("Genesis")]
    public const string GenesisGOE = "GOE";
    [Manufacturer("Hyundai")]
    public const string HyundaiH = "H";
    [Manufacturer("Hyundai")]
    public const string HyundaiHN = "HN";
    [Manufacturer("Jaguar")]
    public const string JaguarJ = "J";
    [Manufacturer("Jaguar")]
    public const string JaguarJRS = "JRS";
    [Manufacturer("Jaguar & Land Rover")]
    public const string Jaguar_LandRoverJLR = "JLR";
    [Manufacturer("Jeep")]
    public const string JeepJP = "JP";
    [Manufacturer("Lamborghini")]
    public const string LamborghiniL = "L";
    [Manufacturer("Lamborghini")]
    public const string LamborghiniL1 = "L1";
    [Manufacturer("Landrover")]
    public const string LandroverLR = "LR";
    [Manufacturer("Lotus")]
    public const string LotusLS = "LS";
    [Manufacturer("Maserati")]
    public const string MaseratiQuattroporteMGT = "MGT";
    [Manufacturer("Maserati")]
    public const string MaseratiQuattroporteMGT1 = "MGT1";
    [Manufacturer("Maserati")]
    public const string MaseratiQuattroporteMGT2 = "MGT2";
    [Manufacturer("McLaren")]
    public const string McLarenMC = "MC";
    [Manufacturer("Mercedes")]
    public const string MercedesMO = "MO";
    [Manufacturer("Mercedes")]
    public const string MercedesMO1 = "MO1";
    [Manufacturer("Mercedes")]
    public const string MercedesMO1A = "MO1A";
    [Manufacturer("Mercedes")]
    public const string MercedesMO1B = "MO1B";
    [Manufacturer("Mercedes")]
    public const string MercedesMO2 = "MO2";
    [Manufacturer("Mercedes")]
    public const string MercedesMOE = "MOE";
    [Manufacturer("Mercedes")]
    public const string MercedesMOE_S = "MOE-S";
    [Manufacturer("Mercedes")]
    public const string MercedesMO_P = "MO-P";
    [Manufacturer("Mercedes")]
    public const string MercedesMO_S = "MO-S";
    [Manufacturer("Mercedes")]
    public const string MercedesMO_V = "MO-V";
    [Manufacturer("Nissan")]
    public const string NissanNR1 = "NR1";
    [Manufacturer("Porsche")]
    public const string PorscheN0 = "N0";
    [Manufacturer("Porsche")]
    public const string PorscheN1 = "N1";
    [Manufacturer("Porsche")]
    public const string PorscheN2 = "N2";
    [Manufacturer("Porsche")]
    public const string PorscheN3 = "N3";
    [Manufacturer("Porsche")]
    public const string PorscheN4 = "N4";
    [Manufacturer("Porsche")]
    public const string PorscheN5 = "N5";
    [Manufacturer("Porsche")]
    public const string PorscheN6 = "N6";
    [Manufacturer("Porsche")]
    public const string PorscheNA = "NA";
    [Manufacturer("Porsche")]
    public const string PorscheNA0 = "NA0";
    [Manufacturer("Porsche")]
    public const string PorscheNA1 = "NA1";
    [Manufacturer("Porsche")]
    public const string PorscheNA2 = "NA2";
    [Manufacturer("Porsche")]
    public const string PorscheNB0 = "NB0";
    [Manufacturer("Porsche")]
    public const string PorscheNC0 = "NC0";
    [Manufacturer("Porsche")]
    public const string PorscheNC1 = "NC1";
    [Manufacturer("Porsche")]
    public const string PorscheNC2 = "NC2";
    [Manufacturer("Porsche")]
    public const string PorscheND0 = "ND0";
    [Manufacturer("Porsche")]
    public const string PorscheND1 = "ND1";
    [Manufacturer("Porsche")]
    public const string PorscheND2 = "ND2";
    [Manufacturer("Porsche")]
    public const string PorscheNE0 = "NE0";
    [Manufacturer("Porsche")]
    public const string PorscheNE1 = "NE1";
    [Manufacturer("Porsche")]
    public const string PorscheNE2 = "NE2";
    [Manufacturer("Porsche")]
    public const string PorscheNF = "NF";
    [Manufacturer("Porsche")]
    public const string PorscheNF0 = "NF0";
    [Manufacturer("Porsche")]
    public const string PorscheNF1 = "NF1";
    [Manufacturer("Porsche")]
    public const string PorscheNF2 = "NF2";
    [Manufacturer("Peugeot")]
    public const string PeugeotS1 = "S1";
    [Manufacturer("Peugeot")]
    public const string PeugeotS2 = "S2";
    [Manufacturer("Peugeot")]
    public const string PeugeotS3 = "S3";
    [Manufacturer("Tesla")]
    public const string TeslaT0 = "T0";
    [Manufacturer("Tesla")]
    public const string TeslaT1 = "T1";
    [Manufacturer("Tesla")]
    public const string TeslaT2 = "T2";
    [Manufacturer("Tesla")]
    public const string TeslaTS0 = "TS0";
    [Manufacturer("VW")]
    public const string VolkswagenPlus = "PLUS";
    [Manufacturer("VW")]
    public const string VolkswagenVO = "VO";
    [Manufacturer("Volvo")]
    public const string VolvoVOL = "VOL";
    [Manufacturer("Volvo")]
    public const string VolvoPolsestar = "POL";
    #endregion //OemTireShortLables

    /// <summary>
    /// Dictionary of all of the OEM labels.
    /// </summary>
    /// <remarks>
    /// 1) Key is the OEM Short Label. EX: AudiA
    /// 2) OemTireLabel is the object that is the value for the OEM Short Label. EX: { manufacturer = "Audi", shortLabel = "A", userFriendlyName = "Audi" }
    /// </remarks>
    public static FrozenDictionary<string, OemTireLabel> AllOemLabels
    {
        get
        {
            // Built only while the cache is still null; later reads return the stored dictionary.
            if (_allOemLabels == null)
            {
                // Case-insensitive from the start, so Add treats "mo" and "MO" as the same key.
                var allOemLabelsDict = new Dictionary<string, OemTireLabel>(StringComparer.OrdinalIgnoreCase);

                // Holds every public static field of the class; fields without
                // ManufacturerAttribute are skipped below.
                var allLabelFields = GetAllLabelFields();
                foreach (var labelField in allLabelFields)
                {
                    var manuAttrib = labelField.GetCustomAttribute(typeof(ManufacturerAttribute)) as ManufacturerAttribute;
                    if (manuAttrib != null)
                    {
                        // GetValue(null) reads the static constant; a non-string or empty value is
                        // skipped rather than added as a key.
                        string labelStr = (labelField.GetValue(null)) as string;
                        if (labelStr != null && !string.IsNullOrEmpty(labelStr))
                        {
                            // For a constant valued "N0" whose attribute text is M, this gives "M
                            // N0".
                            string friendlyName = CreateUserFriendlyName(manuAttrib.Manufacturer, labelStr);

                            allOemLabelsDict.Add(labelStr, new OemTireLabel(labelStr, manuAttrib.Manufacturer, friendlyName));
                        }
                    }
                }
                // Frozen with the same comparer so lookups stay case-insensitive, for example
                // TryGetValue("mo1") finds the "MO1" entry.
                _allOemLabels = allOemLabelsDict.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);
            }
            return _allOemLabels;
         }
    }

    /// <summary>
    /// Reflects the public static fields once and caches the array; the two private cache fields
    /// are not public and so are not included.
    /// </summary>
    public static FieldInfo[] GetAllLabelFields()
    {
        if (allFields == null)
        {
            allFields = typeof(OemTireShortLabels).GetFields(BindingFlags.Public | BindingFlags.Static);
        }
        return allFields;
    }

    /// <summary>
    /// Returns all the OEM labels.
    /// EX: AudiA
    /// </summary>
    /// <returns></returns>
    public static string[] GetAllLabels()
    {
        // Reads each field's value; a value that is not a string yields an empty string, so the
        // array length equals the field count.
        return GetAllLabelFields().Select(f => f.GetValue(null) as string ?? string.Empty).ToArray();
    }

    /// <summary>
    /// Tries to get an object representing OEM label.
    /// </summary>
    public static bool TryGetOemLabel(string shortKey, out OemTireLabel label)
    {
        // A null key is turned away before TryGetValue; otherwise the lookup ignores case.
        if (shortKey is not null && AllOemLabels.TryGetValue(shortKey, out label))
        {
            return true;
        }

        // An out parameter must be assigned on every path, so failure gives null.
        label = null;
        return false;
    }

    /// <summary>
    /// Returns  the manufacturer name based on the provided short label.
    /// </summary>
    /// <param name="shortLabel"></param>
    /// <param name="manufacturer"></param>
    /// <returns></returns>
    [Obsolete("Use TryGetOemLabel instead.")]
    public static bool TryGetManufacturerName(string shortLabel, out string manufacturer)
    {
        // Null and empty both fail here without touching the lookup; on failure manufacturer is
        // string.Empty rather than null.
        if (!string.IsNullOrEmpty(shortLabel) && AllOemLabels.TryGetValue(shortLabel, out var oemTireLabel))
        {
            manufacturer = oemTireLabel.Manufacturer;
            return true;
        }

        manufacturer = string.Empty;
        return false;
    }

    /// <summary>
    /// Determines if the DOT ID,Label or possibly full DOT string, or presents the OEM label in the text.
    /// </summary>
    /// <param name="labelText"></param>
    /// <param name="shortLabel"></param>
    /// <returns></returns>
    public static bool TryGetShortKey(string labelText, out string shortLabel)
    {
        // Preset so every false return leaves an empty string, never null.
        shortLabel = string.Empty;
        if (string.IsNullOrEmpty(labelText))
        {
            return false;
        }

        // Keys are tried in the lookup's enumeration order, and the first key found as a whole
        // word ends the search, so when the text holds two labels only one is reported.
        var oemKeys = AllOemLabels.Keys;
        foreach (var key in oemKeys)
        {
            int searchIndex = 0;
            // The bound check ends the loop once too few characters remain for the key, and it
            // skips at once a key longer than the text. IndexOf ignores case, so "mo1" in the text
            // finds key "MO1".
            while ((searchIndex <= labelText.Length - key.Length) && (searchIndex = labelText.IndexOf(key, searchIndex, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                // Ensure that this occurrence is a separate word, not a substring
                if (IsWordBoundary(labelText, searchIndex, key.Length))
                {
                    // The stored key is returned, not the text's own spelling.
                    shortLabel = key;
                    return true;
                }
                // For text "225/45R17 MO1" and key "MO", the hit inside "MO1" fails the boundary
                // check because '1' follows, so the search resumes one character later and finds
                // nothing more.
                searchIndex += 1; // Move past this occurrence
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the user-friendly name based on the specified short label name.
    /// </summary>
    public static string CreateUserFriendlyName(OemTireLabel label)
    {
        // A null label gives an empty string instead of throwing.
        if (label == null)
        {
            return string.Empty;
        }

        // Recomputes the name from the label's parts rather than returning its stored
        // FriendlyName.
        return CreateUserFriendlyName(label.Manufacturer, label.ShortLabel);
    }

    private static string CreateUserFriendlyName(string manufacturer, string shortLabel)
    {
        // Trim drops the joining space when either part is empty or null, since interpolating null
        // gives an empty string: a null manufacturer with "AO" gives "AO".
        return $"{manufacturer} {shortLabel}".Trim();
    }

    /// <summary>
    /// Returns the input unchanged when it is not a known label or its stored friendly name is
    /// empty, so "XYZ" gives "XYZ". The name goes to TryGetValue with no null check, so it must not
    /// be null.
    /// </summary>
    public static string GetUserFriendlyName(string shortLabelName)
    {
        // If the short label name exists in the dictionary, return the friendly name
        if (!AllOemLabels.TryGetValue(shortLabelName, out var label) || string.IsNullOrEmpty(label.FriendlyName))
        {
            // Short label name does not exist
            return shortLabelName;
        }

        return label.FriendlyName;
    }

    #region HelperFunctions
    // Helper method to determine if the match at the given index is a separate word.
    private static bool IsWordBoundary(string text, int index, int length)
    {
        // Start boundary: the match begins the text, or it follows a character that is not a
        // letter, digit or underscore.
        bool isTermAtStart = (index == 0 || !IsWordChar(text[index - 1]));
        int endOfTermIndex = index + length;
        // End boundary: index + length reaching the text length means the match ends the text; in
        // "MO-S" the key "MO" passes, because '-' is not a word character.
        bool isTermAtEnd = (endOfTermIndex >= text.Length || !IsWordChar(text[endOfTermIndex]));
        return (isTermAtStart && isTermAtEnd);
    }

    /// <summary>
    /// Uses char.IsLetterOrDigit, so letters and digits outside ASCII also count as word
    /// characters.
    /// </summary>
    private static bool IsWordChar(char c)
    {
        // Letters, digits, and underscore are considered part of a "word".
        return char.IsLetterOrDigit(c) || c == '_';
    }
    #endregion //HelperFunctions
}


/// <summary>
/// Manufacturer used for the annotation for OEM labels. 
/// </summary>
public class ManufacturerAttribute : System.Attribute
{
    /// <summary>
    /// Manufacturer text that AllOemLabels reads for each tagged constant.
    /// </summary>
    public string Manufacturer { get; }
    public ManufacturerAttribute(string manufacturer)
    {
        this.Manufacturer = manufacturer;
    }
}

/// <summary>
/// Human readable description to the enum
/// </summary>
public class FriendlyNameAttribute : System.Attribute
{
    /// <summary>
    /// Display text stored at construction and read-only afterwards.
    /// </summary>
    public string FriendlyName { get; }
    public FriendlyNameAttribute(string friendlyName)
    {
        FriendlyName = friendlyName;
    }
}

/// <summary>
/// One OEM label of <see cref="OemTireShortLabels.AllOemLabels"/>: its short label, manufacturer and display name.
/// </summary>
public class OemTireLabel
{
    public string ShortLabel { get; }
    public string Manufacturer { get; }
    public string FriendlyName { get; }

    /// <summary>
    /// Stores the three values as given; AllOemLabels passes the constant's value, the attribute's
    /// manufacturer and the joined display name.
    /// </summary>
    public OemTireLabel(string shortLabel, string manufacturer, string friendlyName)
    {
        ShortLabel = shortLabel;
        Manufacturer = manufacturer;
        FriendlyName = friendlyName;
    }
}
