// Stand-in for the TOF peak finder and the calibration wrappers that PeakFinder calls: it finds
// the local maxima of a profile spectrum and filters them, with no baseline or shape model.
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry
{
    public class WtcCalStepTraditional
    {
        public double A { get; set; }
        public double To { get; set; }
    }

    public class WtcCalibration
    {
        private WtcCalStepTraditional[] m_Steps;

        public WtcCalibration(params WtcCalStepTraditional[] steps)
        {
            m_Steps = steps;
        }

        public WtcCalStepTraditional GetStep(int index)
        {
            return m_Steps[index];
        }
    }

    public class SpectrumParamWrapper
    {
        public bool XIsTime { get; set; }
        public int MaxCountsPerTrans { get; set; }
        public double CalA { get; set; }
        public double CalTo { get; set; }
        public double SaturationThreshold { get; set; }
    }

    public class BaselineParamWrapper
    {
    }

    public class PeakLocateParamWrapper
    {
    }

    public class PeakFilterParamWrapper
    {
        public int MaxPeakCount { get; set; }
        public double PkHtThresholdAbs { get; set; }
        public double PkHtThresholdPct { get; set; }
    }

    public class PeakInfoWrapper
    {
        public double Center { get; set; }
        public double Height { get; set; }
    }

    public class TofPfWrap
    {
        private PeakFilterParamWrapper m_Filter;

        public void SetParameters(SpectrumParamWrapper spectrumParams, BaselineParamWrapper baselineParams, PeakLocateParamWrapper locateParams, PeakFilterParamWrapper filterParams)
        {
            m_Filter = filterParams;
        }

        /// <summary>
        /// Each local maximum between startX and endX is a peak: its height is the maximum, its
        /// centre the abundance-weighted mean x of the positive points that fall away from it on
        /// both sides. The peaks pass BaseUtilities.FilterPeaks and come in ascending x.
        /// </summary>
        public PeakInfoWrapper[] FindPeaks(double[] x, float[] y, double abundanceLimit, double deltaT, double startX, double endX, bool findBaseline, bool locatePeaks, bool filterPeaks)
        {
            List<double> centers = new List<double>();
            List<float> heights = new List<float>();
            for (int i = 0; i < x.Length; i++)
            {
                bool top = y[i] > 0 && (i == 0 || y[i] > y[i - 1]) && (i == x.Length - 1 || y[i] >= y[i + 1]);
                if (!top || x[i] < startX || x[i] > endX)
                {
                    continue;
                }
                int first = i;
                int last = i;
                while (first > 0 && y[first - 1] > 0 && y[first - 1] < y[first])
                {
                    first--;
                }
                while (last < x.Length - 1 && y[last + 1] > 0 && y[last + 1] <= y[last])
                {
                    last++;
                }
                double weighted = 0;
                double sum = 0;
                for (int k = first; k <= last; k++)
                {
                    weighted += x[k] * y[k];
                    sum += y[k];
                }
                centers.Add(weighted / sum);
                heights.Add(y[i]);
            }
            double[] centerArray = centers.ToArray();
            float[] heightArray = heights.ToArray();
            BaseUtilities.FilterPeaks(ref centerArray, ref heightArray, m_Filter.PkHtThresholdAbs, m_Filter.PkHtThresholdPct, m_Filter.MaxPeakCount > 0, m_Filter.MaxPeakCount);
            PeakInfoWrapper[] peaks = new PeakInfoWrapper[centerArray.Length];
            for (int i = 0; i < peaks.Length; i++)
            {
                peaks[i] = new PeakInfoWrapper { Center = centerArray[i], Height = heightArray[i] };
            }
            return peaks;
        }
    }
}
