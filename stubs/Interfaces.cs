// Stand-in for the interfaces of the base data access layer that MassSpecDataReader builds on,
// with the members that the library calls and that its callers need to read the results.
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public interface IRange
    {
        IRange Clone();
    }

    /// <summary>
    /// Values measured during acquisition, each a named series of times and values.
    /// </summary>
    public interface IBDAActuals
    {
        string[] GetActualNames();
        void GetActualValue(string actualName, out double[] times, out double[] values);
    }

    public interface IBDADataAccess : IBDAActuals
    {
        bool OpenDataFile(string fileName);
        void CloseDataFile();
        bool RefreshDataFile(out bool isNewDataPresent);
        IBDAFileInformation FileInformation { get; }
        IBDAMSScanFileInformation GetMSScanInformation(double retentionTime);
        string SchemaDefaultDirectory { get; set; }
        IBDAChromData[] GetChromatogram(IBDAChromFilter chromFilter);
        IBDASpecData ReadSpectrum(int rowNumber, bool convertToMassUnits);
        IBDASpecData ReadSpectrum(int rowNumber, bool convertToMassUnits, DesiredMSStorageType storageType);
        IBDASpecData[] ReadSpectrum(IBDASpecFilter specFilter);
        IBdaMsScanRecInfo GetScanRecord(int rowNumber);
        IBDASampleData[] GetSampleCollection(SampleCategory category);
    }

    public interface IBDAFileInformation
    {
        IBDAMSScanFileInformation MSScanFileInformation { get; }
        DataTable GetDeviceTable(StoredDataType type);
        DataTable GetSignalTable(string deviceKey, StoredDataType type);
    }

    public interface IBDAMSScanFileInformation
    {
        int TotalScansPresent { get; }
        MSScanType ScanTypes { get; }
    }

    public interface IBDAChromData
    {
        double[] XArray { get; }
        float[] YArray { get; }
    }

    public interface IBDASampleData
    {
        string Name { get; }
        string Value { get; }
    }

    public interface IBDAChromFilter
    {
        ChromType ChromatogramType { get; set; }
        IRange ScanRange { get; set; }
        MSScanType MSScanTypeFilter { get; set; }
        IonPolarity IonPolarityFilter { get; set; }
        IonizationMode IonizationMode { get; set; }
        /// <summary>
        /// The m/z ranges whose abundances an extracted ion chromatogram sums.
        /// </summary>
        IRange[] MzOfInterest { get; set; }
        string DeviceName { get; set; }
        int OrdinalNumber { get; set; }
        string SignalName { get; set; }
        IRange SignalWavelength { get; set; }
        IRange ReferenceWavelength { get; set; }
        bool UseReference { get; set; }
    }

    public interface IBDASpecFilter
    {
        SpecType SpectrumType { get; set; }
        DesiredMSStorageType DesiredMSStorageType { get; set; }
        bool MassUnits { get; set; }
        IRange[] ScanRange { get; set; }
        MSScanType MSScanTypeFilter { get; set; }
        IonPolarity IonPolarityFilter { get; set; }
        IonizationMode IonizationMode { get; set; }
        string DeviceName { get; set; }
        int OrdinalNumber { get; set; }
    }

    public interface IBDASpecData
    {
        double[] XArray { get; }
        float[] YArray { get; }
        SpecType SpectrumType { get; }
        MSLevel MSLevelInfo { get; }
        double SamplingPeriod { get; }
        double AbundanceLimit { get; }
        MSStorageMode MSStorageMode { get; }
        bool IsDataInMassUnit { get; }
        void ConvertDataToMassUnits();
    }

    public interface IBdaMsScanRecInfo
    {
        int ScanId { get; }
        double ScanTime { get; }
        int TimeSegmentId { get; }
        MSLevel MsLevel { get; }
        MSScanType MsScanType { get; }
        double TIC { get; }
        double BasePeakMz { get; }
        double BasePeakAbundance { get; }
        IonizationMode IonizationMode { get; }
        IonPolarity IonPolarity { get; }
        double MzOfInterest { get; }
        double Fragmentor { get; }
        double CollisionEnergy { get; }
        bool FragmentorIsDynamic { get; }
        bool CollisionEnergyIsDynamic { get; }
        float CompensationField { get; }
        float DispersionField { get; }
    }
}
