/*
 * Maps a string to a pseudo-random color taken from the sum of its characters' numeric values.
 * Each result is cached, so a repeated string returns the same color without being computed again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Belmera.Utils
{
    /// <summary>
    /// Class for generating hashcolors
    /// </summary>
    public static class ColorHash
    {
        private static readonly Dictionary<string, Color> ColorsHashDictionary = new Dictionary<string, Color>();

        public static Color GetHashColor(string inputString)
        {
            if(ColorsHashDictionary.ContainsKey(inputString))
                return ColorsHashDictionary[inputString];
            
            // char.GetNumericValue returns -1 for non-digit characters, so each letter subtracts
            // one; for example "12a" sums 1+2-1 = 2.
            var sum = inputString.Select((t, i) => char.GetNumericValue(inputString, i)).Sum();
            var separator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // Takes the text of the sine from index 6 on, after padding it to at least seven
            // characters, and prefixes "0" and the current culture's decimal separator so
            // float.Parse, also culture-based, reads it as a fraction.
            var r = float.Parse("0" + separator + (System.Math.Sin(sum + 1)).ToString().PadLeft(7, '0').Substring(6));
            var g = float.Parse("0" + separator + (System.Math.Sin(sum + 2)).ToString().PadLeft(7, '0').Substring(6));
            var b = float.Parse("0" + separator + (System.Math.Sin(sum + 3)).ToString().PadLeft(7, '0').Substring(6));
            ColorsHashDictionary.Add(inputString, new Color(r, g, b));
            
            return ColorsHashDictionary[inputString];
        }
    }
}
