/*
 * Locates the tread band of a tire map by sampling several rows and asking TireCalc.FindTireTread
 * for the tread's column range on each. It then averages those ranges into one full-height
 * quadrilateral.
 */
using LANNELIO.Algorithms.Wrapper;
using Tirescan.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using LANNELIO;
using Range = LANNELIO.Range;

namespace Tirescan.Core
{
    public class TireTreadFinder
    {
        public static bool FindTread(RasteredMap tire, out TetragonF treadAreaOUT, float flankAngle, out float treadAngleOUT)
        {
            // INITIALISIEREN
            treadAreaOUT = TetragonF.Empty;
            treadAngleOUT = 0;

            // ERROR CHECK
            if (tire == null || tire.IsEmpty)
                return false;


            // VARIABLEN
            List<Range> tireTreadRanges = new List<Range>();
            


            // BERECHNEN
            for(var height = (int)Math.Round(tire.Height * 0.15); height < (tire.Height * 0.7); height += Math.Max(1, (int)Math.Round(tire.Height * 0.1)))
            {
                // Rows run from 15% up to below 70% of the height in steps of 10% (at least one
                // row), e.g. height 100 samples rows 15, 25, 35, 45, 55 and 65. treadAngleOUT is
                // overwritten on each call, so it keeps the last row's angle.
                tireTreadRanges.Add(TireCalc.FindTireTread(tire.Values, tire.Width, tire.Height, height, tire.FactorX, flankAngle, 0.2f, out treadAngleOUT));
            }



            // Mittelwert bilden
            int tireTreadRawMinMittelwert = 0, tireTreadRawMaxMittelwert = 0;
            foreach (Range rang in tireTreadRanges)
            {
                tireTreadRawMinMittelwert += rang.Begin;
                tireTreadRawMaxMittelwert += rang.End;
            }

            // Begin and end are averaged separately and rounded; if both average to 0, no tread is
            // taken as found.
            tireTreadRawMinMittelwert = (int)Math.Round((double)tireTreadRawMinMittelwert / (double)tireTreadRanges.Count);
            tireTreadRawMaxMittelwert = (int)Math.Round((double)tireTreadRawMaxMittelwert / (double)tireTreadRanges.Count);


            // Check if found
            if (tireTreadRawMinMittelwert == 0 && tireTreadRawMaxMittelwert == 0)
                return false;

            // END
            treadAreaOUT = new TetragonF(tireTreadRawMinMittelwert, 0, tireTreadRawMaxMittelwert, 0, tireTreadRawMaxMittelwert, tire.Height - 1, tireTreadRawMinMittelwert, tire.Height - 1);
            return true;
        }
    }
}
