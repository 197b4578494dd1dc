/*
 * Turns a TOF profile spectrum into a peak list in place. ConvertProfileSpecToPeak checks the
 * spectrum. CallTOFPeakFinder builds spectrum parameters from the sampling period and the first
 * calibration step, then runs the TOF peak-finding wrapper with the caller's filter settings.
 * CopyPeakArrayValues flattens the found peaks into x and y arrays that replace the spectrum's
 * data. The baseline and locate parameter objects are created once per instance and reused for
 * every call.
 */
using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    internal class PeakFinder
    {
        /// <summary>
        /// Never reassigned after construction, so every spectrum is searched with these same two
        /// parameter objects.
        /// </summary>
        private BaselineParamWrapper m_BaseParams;
        private PeakLocateParamWrapper m_LocateParams;

        public PeakFinder()
        {
            m_BaseParams = new BaselineParamWrapper();
            m_LocateParams = new PeakLocateParamWrapper();
        }

        public void ConvertProfileSpecToPeak(ref IBDASpecData specData, PeakFilterParamWrapper filterParameters)
        {
            // Get data from spec data
            BDASpecData specDataClass = specData as BDASpecData;
            // Only a concrete BDASpecData can have its arrays and storage mode replaced, so other
            // implementations are rejected.
            if (specDataClass == null)
            {
                throw new ArgumentNullException("specDataClass");
            }
            double sampPeriod = specData.SamplingPeriod;
            // A zero sampling period is replaced by 1 before being passed on as deltaT.
            if (sampPeriod == 0)
            {
                sampPeriod = 1;
            }
            double[] NewXArray = null;
            float[] NewYArray = null;
            if (SpecType.TOFSpectrum == specData.SpectrumType)
            {
                CallTOFPeakFinder(specData, filterParameters, specData.AbundanceLimit, sampPeriod, out NewXArray, out NewYArray);
            }
            else
            {
                // Any spectrum type other than TOF throws before the spectrum's data is touched.
                throw new NotSupportedException("Quad peak finding");
            }
            specDataClass.SetData(NewXArray, NewYArray);
            specDataClass.StorageMode = MSStorageMode.PeakDetectedData;
        }

        private void CallTOFPeakFinder(IBDASpecData specData, PeakFilterParamWrapper filterParameters, double abundancelimit, double deltaT, out double[] newXArray, out float[] newYArray)
        {
            newXArray = null;
            newYArray = null;
            BDASpecData dataInfo = specData as BDASpecData;
            double[] xValues = specData.XArray;
            float[] yValues = specData.YArray;

            // Empty input yields empty arrays and returns before the calibration is required.
            if (xValues.Length == 0)
            {
                newXArray = new double[0];
                newYArray = new float[0];
                return;
            }
            WtcCalibration calParams = dataInfo.Calibration;
            if (calParams == null)
            {
                throw new ArgumentNullException("Calibration Parameters");
            }
            TofPfWrap tofPeakFinder = new TofPfWrap();
            SpectrumParamWrapper specParams = new SpectrumParamWrapper();
            specParams.XIsTime = !dataInfo.IsDataInMassUnits;
            specParams.MaxCountsPerTrans = 255;
            // Uses the raw SamplingPeriod, not the substituted deltaT; a period strictly between
            // 0.45 and 0.55 raises the cap from 255 to 3060.
            if (specData.SamplingPeriod > .45 && specData.SamplingPeriod < .55)
            {
                specParams.MaxCountsPerTrans *= 12;
            }
            WtcCalStepTraditional step = calParams.GetStep(0) as WtcCalStepTraditional;
            // If the first calibration step is not the traditional kind, CalA and CalTo keep
            // whatever the new wrapper starts with.
            if (step != null)
            {
                specParams.CalA = step.A;
                specParams.CalTo = step.To;
            }
            specParams.SaturationThreshold = .4;
            tofPeakFinder.SetParameters(specParams, m_BaseParams, m_LocateParams, filterParameters);
            PeakInfoWrapper[] peaks = null;
            try
            {
                // The search spans from the first to the last x value of the input.
                peaks = tofPeakFinder.FindPeaks(xValues, yValues, abundancelimit, deltaT, xValues[0], xValues[xValues.Length - 1], true, true, true);
                if (peaks != null)
                {
                    CopyPeakArrayValues(calParams, peaks, out newXArray, out newYArray);
                }
            }
            catch
            {
                throw;
            }
        }

        private void CopyPeakArrayValues(WtcCalibration calParams, PeakInfoWrapper[] peakArray, out double[] newXArray, out float[] newYArray)
        {
            newXArray = null;
            newYArray = null;
            if (peakArray != null)
            {
                int nElements = peakArray.Length;
                newXArray = new double[nElements];
                newYArray = new float[nElements];
                for (int i = 0; i < peakArray.Length; ++i)
                {
                    PeakInfoWrapper peak = peakArray[i];
                    // Peak height becomes the abundance, narrowed to float, and peak center
                    // becomes the x value, in the peaks' own order.
                    newYArray[i] = (float)peak.Height;
                    newXArray[i] = peak.Center;
                }
            }
        }

    }
}
