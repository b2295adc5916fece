/*
 * Location search filters on top of SearchOption paging; Level is a text range that MinLevel and
 * MaxLevel parse again on every read.
 */
using System;
using System.Collections.Generic;
using Matrix.Api;

namespace DordeZo.Model.Location
{
    public class LocationSearchOptions : SearchOption
    {
        public string Planet { get; set; }

        public string Level { get; set; }

        public bool IncludeDetails { get; set; }

        public DateTime LastUpdate { get; set; }

        public IEnumerable<string> Id { get; set; }


        public int MinLevel { get { var levels = ParseLevel(); return levels[0]; } }

        public int MaxLevel { get { var levels = ParseLevel(); return levels[1]; } }
        /// <summary>
        /// Returns [min, max]. Null or empty gives [0, 10], "3" gives [3, 3], a lone non-number
        /// gives [0, 10], and "2-5" gives [2, 5].
        /// </summary>
        private int[] ParseLevel()
        {
            int minLevel = 0;
            int maxLevel = 10;
            if (string.IsNullOrEmpty(Level))
                return new int[] { minLevel, maxLevel };

            var linx = Level.Split(new[] { '-' });

            if (linx.Length == 1)
            {
                if (int.TryParse(linx[0].Trim(), out minLevel))
                {
                    return new int[] { minLevel, minLevel };
                }
                else
                    return new int[] { minLevel, maxLevel };
            }

            // TryParse writes 0 on failure, so a side that fails to parse becomes 0: "2-" gives
            // [2, 0] and "-5" gives [0, 5]. Parts after the second are ignored.
            int.TryParse(linx[0].Trim(), out minLevel);
            int.TryParse(linx[1].Trim(), out maxLevel);
            return new int[] { minLevel, maxLevel };
        }
    }
}
