/*
 * Converts parameter sets to and from an XML string that has a Parametersets root with a version
 * attribute and one Parameterset element per set. Writing emits every depth, the default season
 * and, when present, an ApplicableSeasons list; reading accepts that layout and also a single
 * TireSeason element. Numbers are written and parsed with the en-US culture, so the decimal
 * separator is a point whatever the machine's settings. Sets without a name are dropped in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Tirescan.Data;

namespace Tirescan.Core
{
   static class ParametersetsHandler
   {
      /// <summary>
      /// Reads the parameter sets from its XML string representation.
      /// </summary>
      /// <param name="saveString">XML string representation of parameter sets.</param>
      public static Parameterset[] ReadParametersetsSaveString(string saveString)
      {
         List<Parameterset> parametersets = new List<Parameterset>();

         // Null or empty input yields an empty array. Malformed XML makes LoadXml throw, and a
         // root with any other name also gives an empty array.
         if (!string.IsNullOrEmpty(saveString))
         {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(saveString);
            XmlElement root = doc.DocumentElement;
            if (root != null && root.Name == "Parametersets")
            {
               // The version is only logged; new Version throws on text it cannot parse, such as a
               // value without a dot.
               var version = root.Attributes["version"];
               if (version != null)
               {
                  Console.WriteLine("Read in parametersets (v" + new Version(version.Value) + ")");
               }

               // Read parameter sets
               XmlNodeList xmlNodes = doc.SelectNodes("/Parametersets/Parameterset");
               // The absolute path picks only Parameterset children of the root; other elements
               // are ignored.
               if (xmlNodes != null)
               {
                  foreach (var node in xmlNodes)
                  {
                     Parameterset parameterSet = ReadSingleParameterset((XmlNode)node);
                     // A Parameterset element without a name attribute comes back with an empty
                     // name and is skipped here.
                     if (!string.IsNullOrEmpty(parameterSet.Name))
                     {
                        parametersets.Add(parameterSet);
                     }
                  }
               }
            }
         }

         return parametersets.ToArray();
      }

      /// <summary>
      /// Creates the XML string representation of parameter sets.
      /// </summary>
      /// <param name="parameterSets">Parameter sets to be saved.</param>
      /// <returns>XML string representation of parameter sets.</returns>
      public static string CreateParametersetsSaveString(IEnumerable<Parameterset> parameterSets)
      {
         // The root is attached only after its children are built; no XML declaration is added, so
         // the output starts with the root element.
         XmlDocument doc = new XmlDocument();
         XmlNode root = doc.CreateNode(XmlNodeType.Element, "Parametersets", string.Empty);

         XmlAttribute version = doc.CreateAttribute("version");
         // Readers only log this number; the element layout, not the version, decides how seasons
         // are read.
         version.Value = "1.1.0";
         root.Attributes?.Append(version);

         if (parameterSets != null)
         {
            foreach (Parameterset parameterset in parameterSets)
            {
               XmlNode node = CreateParametersetNode(doc, parameterset);
               // An unnamed set gives a null node and is left out, so saving and reloading keeps
               // only the named sets.
               if (node != null)
               {
                  root.AppendChild(node);
               }
            }
         }

         doc.AppendChild(root);
         return doc.OuterXml;
      }

      /// <summary>
      /// Reads a single parameter set from its XML representation.
      /// </summary>
      /// <param name="xmlNode">CML root node of the parameter set.</param>
      /// <returns>Parameter set being read from the XML node.</returns>
      static Parameterset ReadSingleParameterset(XmlNode xmlNode)
      {
         if (xmlNode == null)
            return new Parameterset();

         // float.Parse throws for text this culture cannot read, so one bad value aborts the whole
         // read.
         CultureInfo invC = new CultureInfo("en-us");
         Parameterset parameterSet = new Parameterset();

         var nameAttr = xmlNode.Attributes?["name"];
         // Without a name attribute no child element is read, and the set is later discarded.
         if (nameAttr != null)
         {
            parameterSet.Name = nameAttr.Value;

            // A missing depth element keeps the empty-threshold default set by the constructor.
            var node = xmlNode.SelectSingleNode("MarginalDepth");
            if (node != null)
            {
               parameterSet.MarginalDepth = float.Parse(node.InnerText, invC);
            }

            node = xmlNode.SelectSingleNode("CriticalDepth");
            if (node != null)
            {
               parameterSet.CriticalDepth = float.Parse(node.InnerText, invC);
            }

            node = xmlNode.SelectSingleNode("ShoulderMarginalDepth");
            if (node != null)
            {
               parameterSet.MarginalShoulderDepth = float.Parse(node.InnerText, invC);
            }

            node = xmlNode.SelectSingleNode("ShoulderCriticalDepth");
            if (node != null)
            {
               parameterSet.CriticalShoulderDepth = float.Parse(node.InnerText, invC);
            }

            node = xmlNode.SelectSingleNode("DefaultProjectSeason");
            if (node != null)
            {
               // Any integer is cast to the enum without a check, so values outside its named
               // members pass through.
               parameterSet.DefaultProjectSeason = (ETireSeasons)int.Parse(node.InnerText, invC);
            }

            node = xmlNode.SelectSingleNode("ApplicableSeasons");
            // When ApplicableSeasons exists, the TireSeason element is never looked at.
            if (node != null)
            {
               List<ETireSeasons> seasons = new List<ETireSeasons>();
               var innerNodes = node.SelectNodes("Season");
               if (innerNodes != null)
               {
                  foreach (XmlNode innerNode in innerNodes)
                  {
                     if (innerNode != null)
                     {
                        // The stored numbers -1, 0, 1 and 2 become Unknown, Summer, Winter and
                        // AllSeason; any other number is skipped, while non-numeric text makes
                        // int.Parse throw.
                        switch (int.Parse(innerNode.InnerText, invC))
                        {
                           case -1:
                              seasons.Add(ETireSeasons.Unknown);
                              break;
                           case 0:
                              seasons.Add(ETireSeasons.Summer);
                              break;
                           case 1:
                              seasons.Add(ETireSeasons.Winter);
                              break;
                           case 2:
                              seasons.Add(ETireSeasons.AllSeason);
                              break;
                        }
                     }
                     // The array is rebuilt after each Season element, so the last one holds all
                     // parsed seasons; with no Season elements, Seasons stays null.
                     parameterSet.Seasons = seasons.ToArray();
                  }
               }
            }
            else
            {
               node = xmlNode.SelectSingleNode("TireSeason");
               if (node != null)
               {
                  // Settings version < 1.1.0
                  int seasonValue = -1;
                  ETireSeasons season = ETireSeasons.Unknown;
                  // TryParse is used here, so unreadable text falls back to Unknown instead of
                  // throwing; a number that matches no named member stays Unknown as well.
                  if (int.TryParse(node.InnerText, invC, out seasonValue))
                  {
                     switch ((ETireSeasons)seasonValue)
                     {
                        case ETireSeasons.Unknown:
                           season = ETireSeasons.Unknown;
                           break;
                        case ETireSeasons.Summer:
                           season = ETireSeasons.Summer;
                           break;
                        case ETireSeasons.Winter:
                           season = ETireSeasons.Winter;
                           break;
                        case ETireSeasons.AllSeason:
                           season = ETireSeasons.AllSeason;
                           break;
                     }
                  }

                  parameterSet.DefaultProjectSeason = season;

                  // An Unknown season leaves Seasons null, so ContainsSeason is false for every
                  // season.
                  if (season != ETireSeasons.Unknown)
                  {
                     parameterSet.Seasons = new ETireSeasons[]
                     {
                        season
                     };
                  }
               }
            }
         }

         return parameterSet;
      }

      /// <summary>
      /// Creates an XML node to represent a <code>Parameterset</code> object.
      ///</summary>
      static XmlNode CreateParametersetNode(XmlDocument doc, Parameterset parameterset)
      {
         if (doc == null || !parameterset.IsValid)
            return null;

         CultureInfo invC = new CultureInfo("en-US");
         XmlNode node = doc.CreateNode(XmlNodeType.Element, "Parameterset", null);

         // Name attribute
         XmlAttribute attr = doc.CreateAttribute("name");
         attr.InnerText = parameterset.Name;
         node.Attributes?.Append(attr);

         XmlElement data = doc.CreateElement("MarginalDepth");
         // The en-US culture matches the reader's en-us; culture names are case-insensitive, so
         // both select the same culture.
         data.InnerText = parameterset.MarginalDepth.ToString(invC);
         node.AppendChild(data);

         data = doc.CreateElement("CriticalDepth");
         data.InnerText = parameterset.CriticalDepth.ToString(invC);
         node.AppendChild(data);

         data = doc.CreateElement("ShoulderMarginalDepth");
         data.InnerText = parameterset.MarginalShoulderDepth.ToString(invC);
         node.AppendChild(data);

         data = doc.CreateElement("ShoulderCriticalDepth");
         data.InnerText = parameterset.CriticalShoulderDepth.ToString(invC);
         node.AppendChild(data);

         data = doc.CreateElement("DefaultProjectSeason");
         data.InnerText = ((int)parameterset.DefaultProjectSeason).ToString(invC);
         node.AppendChild(data);

         // A null Seasons writes no ApplicableSeasons element, and since no TireSeason is written
         // either, the set reads back with Seasons null. An empty array writes an empty element,
         // which also reads back as null.
         if (parameterset.Seasons != null)
         {
            XmlElement seasons = doc.CreateElement("ApplicableSeasons");
            foreach (var s in parameterset.Seasons)
            {
               XmlElement season = doc.CreateElement("Season");
               season.InnerText = ((int)s).ToString(invC);
               seasons.AppendChild(season);
            }
            node.AppendChild(seasons);
         }

         return node;
      }
   }
}
