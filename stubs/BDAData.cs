// Stand-in for the record and filter classes of the base data access layer that
// MassSpecDataReader builds on.
using System;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class MinMaxRange : IRange
    {
        public double Min { get; set; }
        public double Max { get; set; }

        public IRange Clone()
        {
            return new MinMaxRange { Min = Min, Max = Max };
        }
    }

    public class BDAChromFilter : IBDAChromFilter
    {
        public ChromType ChromatogramType { get; set; }
        public IRange ScanRange { get; set; }
        public MSScanType MSScanTypeFilter { get; set; }
        public IonPolarity IonPolarityFilter { get; set; }
        public IonizationMode IonizationMode { get; set; }
        public IRange[] MzOfInterest { get; set; }
        public string DeviceName { get; set; }
        public int OrdinalNumber { get; set; }
        public string SignalName { get; set; }
        public IRange SignalWavelength { get; set; }
        public IRange ReferenceWavelength { get; set; }
        public bool UseReference { get; set; }
    }

    public class BDASpecFilter : IBDASpecFilter
    {
        public SpecType SpectrumType { get; set; }
        public DesiredMSStorageType DesiredMSStorageType { get; set; }
        public bool MassUnits { get; set; }
        public IRange[] ScanRange { get; set; }
        public MSScanType MSScanTypeFilter { get; set; }
        public IonPolarity IonPolarityFilter { get; set; }
        public IonizationMode IonizationMode { get; set; }
        public string DeviceName { get; set; }
        public int OrdinalNumber { get; set; }
    }

    public class BDAChromData : IBDAChromData
    {
        public BDAChromData(double[] xArray, float[] yArray)
        {
            XArray = xArray;
            YArray = yArray;
        }

        public double[] XArray { get; }
        public float[] YArray { get; }
    }

    public class BDASampleData : IBDASampleData
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// StorageMode and IsDataInMassUnits are the values that IBDASpecData reads as MSStorageMode
    /// and IsDataInMassUnit.
    /// </summary>
    public class BDASpecData : IBDASpecData
    {
        public double[] XArray { get; private set; }
        public float[] YArray { get; private set; }
        public SpecType SpectrumType { get; set; }
        public MSLevel MSLevelInfo { get; set; }
        public double SamplingPeriod { get; set; }
        public double AbundanceLimit { get; set; }
        public WtcCalibration Calibration { get; set; }
        public MSStorageMode StorageMode { get; set; }
        public bool IsDataInMassUnits { get; set; }

        MSStorageMode IBDASpecData.MSStorageMode
        {
            get { return StorageMode; }
        }

        bool IBDASpecData.IsDataInMassUnit
        {
            get { return IsDataInMassUnits; }
        }

        public void SetData(double[] xArray, float[] yArray)
        {
            XArray = xArray;
            YArray = yArray;
        }

        /// <summary>
        /// Turns flight times into m/z with the traditional calibration step,
        /// m/z = ((t - To) / A)^2; data already in m/z stay as they are.
        /// </summary>
        public void ConvertDataToMassUnits()
        {
            if (!IsDataInMassUnits)
            {
                WtcCalStepTraditional step = Calibration.GetStep(0);
                XArray = Array.ConvertAll(XArray, t => Math.Pow((t - step.To) / step.A, 2));
                IsDataInMassUnits = true;
            }
        }
    }
}
