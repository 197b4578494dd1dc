// Stand-in for the base data access layer's utilities that MSUF and MassSpecDataReader call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public static class BaseUtilities
    {
        /// <summary>
        /// Looks key up in the string resources of the assembly. When returnKeyIfMissing is true a
        /// key that none of them holds comes back as it is; when false, null comes back.
        /// </summary>
        public static string GetResourceStringForAssembly(Assembly assembly, string key, bool returnKeyIfMissing)
        {
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (name.EndsWith(".resources"))
                {
                    string value = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly).GetString(key);
                    if (value != null)
                    {
                        return value;
                    }
                }
            }
            return returnKeyIfMissing ? key : null;
        }

        /// <summary>
        /// Keeps the peaks at or above the absolute threshold and at or above percentThreshold
        /// percent of the highest peak; when filterNeeded, only the maxCount highest of them.
        /// The kept peaks stay in their x order.
        /// </summary>
        public static void FilterPeaks(ref double[] xArray, ref float[] yArray, double absoluteThreshold, double percentThreshold, bool filterNeeded, int maxCount)
        {
            float[] y = yArray;
            double[] x = xArray;
            double limit = Math.Max(absoluteThreshold, y.Length == 0 ? 0 : y.Max() * percentThreshold / 100);
            IEnumerable<int> kept = Enumerable.Range(0, y.Length).Where(i => y[i] >= limit);
            if (filterNeeded)
            {
                kept = kept.OrderByDescending(i => y[i]).Take(maxCount).OrderBy(i => i);
            }
            int[] keptIndex = kept.ToArray();
            xArray = keptIndex.Select(i => x[i]).ToArray();
            yArray = keptIndex.Select(i => y[i]).ToArray();
        }
    }
}
