/*
 * Declares the COM-visible contracts for reading a mass spectrometry data file: the reader with
 * its chromatogram, spectrum and scan-record queries, the peak and charge-state filter settings it
 * accepts, and the scan record that GetScanRecord returns. Each interface is dual, so COM clients
 * can bind early through the vtable or late through IDispatch. Each interface has a fixed GUID as
 * its identity. The filter interfaces hold only settable values, so a caller fills one in and
 * passes it to GetSpectrum or Deisotope.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region IMsdrDataReader
    /// <summary>
    /// The GUID is the interface identifier that COM clients compile against, so changing it makes
    /// existing clients fail to find the interface.
    /// </summary>
    [Guid("DA2B5D36-F15C-4484-9496-B0415CFE0C59")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IMsdrDataReader
    {
        bool OpenDataFile(string fileName);
        void CloseDataFile();
        /// <summary>
        /// Callers compiling against this member get an obsolete warning. Because isNewDataPresent
        /// is an out parameter, any implementation that returns normally must assign it.
        /// </summary>
        [Obsolete]
        bool RefreshDataFile(out bool isNewDataPresent);

        IBDAFileInformation FileInformation { get; }
        IBDAMSScanFileInformation MSScanFileInformation { get; }
        IBDAMSScanFileInformation GetMSScanInformation(double retentionTime);
        IBDAChromData GetTIC();
        /// <summary>
        /// Unlike the parameterless GetTIC, this overload narrows the trace to a time window and to
        /// one scan type, polarity and ionization mode; GetBPC below follows the same pairing.
        /// </summary>
        IBDAChromData GetTIC(double startTime, double endTime, MSScanType scanType, IonPolarity ionPloarity, IonizationMode ionMode);
        IBDAChromData GetBPC();
        IBDAChromData GetBPC(double startTime, double endTime, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode);

        IBDAChromData GetEIC(double[] massOfInterest, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode);

        /// <summary>
        /// Takes the same arguments as GetEIC but returns an array of chromatograms instead of one.
        /// </summary>
        IBDAChromData[] GetEICForEachMass(double[] massOfInterest, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode);

        IBDAChromData[] GetChromatogram(IBDAChromFilter chromFilter);

        #region GetSpectrum
        /// <summary>
        /// The Optional attribute lets callers that honour it, such as COM and late-bound clients,
        /// leave out the peak filter.
        /// </summary>
        IBDASpecData GetSpectrum(double retentionTime, MSScanType scanType, IonPolarity ionPloarity, IonizationMode ionMode, [Optional]IMsdrPeakFilter peakFilter);
        IBDASpecData GetSpectrum(IRange rtRange, [Optional]IMsdrPeakFilter peakFilter);
        IBDASpecData GetSpectrum(IRange[] rtRanges, [Optional]IMsdrPeakFilter peakFilter);
        IBDASpecData[] GetSpectrum(IBDASpecFilter specFilter, [Optional]IMsdrPeakFilter peakFilter);
        /// <summary>
        /// A C# call that passes only a spec filter binds to this overload rather than the one
        /// above, because overload resolution prefers the candidate that needs no omitted optional
        /// arguments.
        /// </summary>
        IBDASpecData[] GetSpectrum(IBDASpecFilter specFilter);
        /// <summary>
        /// Get the spectrum at the supplied row number in the 'msScanFile' table
        /// </summary>
        /// <param name="rowNumber"></param>
        /// <param name="peakMSFilter"></param>
        /// <param name="peakMSMSFilter"></param>
        /// <returns></returns>
        IBDASpecData GetSpectrum(int rowNumber, [Optional]IMsdrPeakFilter peakMSFilter, [Optional]IMsdrPeakFilter peakMSMSFilter);
        /// <summary>
        /// Differs from the first overload by requiring the peak filter and adding a flag, so a C#
        /// call with four arguments still binds to the first overload.
        /// </summary>
        IBDASpecData GetSpectrum(double retentionTime, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode,
                                IMsdrPeakFilter peakFilter, bool peakFilterOnCentroid);
        #endregion
        /// <summary>
        /// Returns nothing, so its result can reach the caller only through the spectrum object or
        /// other state.
        /// </summary>
        void Deisotope(IBDASpecData spectrum, IMsdrChargeStateAssignmentFilter csaFilter);
        string SchemaDefaultDirectory { get; set; }
        IBDAActuals ActualsInformation { get; }
        string Version { get; }
        IBDASpecData GetSpectrum(int rowNumber, [Optional]IMsdrPeakFilter peakMSFilter, [Optional]IMsdrPeakFilter peakMSMSFilter, DesiredMSStorageType storageType);
        /// <summary>
        /// Get the scan record interface implementation MSScanRecord  that contains the 
        /// scanId, rt, ms &amp; msms scantype, polarity, and ionization mode for the msScan row
        /// with the supplied row number
        /// </summary>
        /// <param name="rowNumber"></param>
        /// <returns>MSScanRecord</returns>
        IMSScanRecord GetScanRecord( int rowNumber );
        IBDASampleData[] GetSampleCollection();
    }
    #endregion
    #region IMsdrPeakFilter
    [Guid("03825EC8-D953-4213-AFE7-DDEB92BC86C6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IMsdrPeakFilter
    {
        double RelativeThreshold { get; set; }
        double AbsoluteThreshold { get; set; }
        int MaxNumPeaks { get; set; }
    }
    #endregion
    #region IMsdrChargeStateAssignmentFilter
    [Guid("B6B8EAB8-0917-4eeb-BD3F-A4F147E6DD88")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IMsdrChargeStateAssignmentFilter
    {
        double AbsoluteTolerance { get; set; }
        bool LimitMaxChargeState { get; set; }
        int MaximumChargeState { get; set; }
        double RelativeTolerance { get; set; }
        bool RequirePeptideLikeAbundanceProfile { get; set; }
    }
    #endregion
    #region IMSScanRecord
    /// <summary>
    /// Read-only view of one scan row, returned by GetScanRecord; every member is a getter, so
    /// callers cannot change a record through this interface.
    /// </summary>
    [Guid("C16F38F3-CBE6-4e89-B4D6-317E61FE4386")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IMSScanRecord
    {
        int ScanID { get; }
        double RetentionTime { get; }
        MSLevel MSLevel { get; }
        MSScanType MSScanType { get; }
        double Tic { get; }
        double BasePeakMZ { get; }
        double BasePeakIntensity { get; }
        IonizationMode IonizationMode { get; }
        IonPolarity IonPolarity { get; }
        double MZOfInterest { get; }
        int TimeSegment { get; }
        double FragmentorVoltage { get; }
        double CollisionEnergy { get; }
        bool IsFragmentorVoltageDynamic { get; }
        bool IsCollisionEnergyDynamic { get; }
        float CompensationField { get; }
        float DispersionField { get; }

    }
    #endregion
}
