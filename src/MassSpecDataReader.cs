using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Runtime.InteropServices;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// mass spectrometer data reader implementations
    /// </summary>
    /// <remarks>
    /// This class builds on the base data access layer to expose
    /// useful methods for manipulating mass spectrometry data files.
    /// </remarks>
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class MassSpecDataReader : IMsdrDataReader, INonmsDataReader
    {
        internal const string ClassId = "F579DB88-561B-4ced-A61E-10F02C5EAC2F";

        IBDADataAccess m_BaseDataAccess;
        PeakFinder m_PeakFinder;
        private string _version = "8.0";

        /// <summary>
        /// Constructor for MassSpecDataReader
        /// </summary>
        public MassSpecDataReader()
        {
            // Each reader owns one data access object and one peak finder for its whole lifetime.
            m_BaseDataAccess = new BDADataAccess();
            m_PeakFinder = new PeakFinder();
        }

        /// <summary>
        /// Opens the specified data file path.
        /// </summary>
        /// <param name="fileName">The path to the data file to load.</param>
        /// <returns>
        /// Returns false if there are no valid data in the file.
        /// </returns>
        bool IMsdrDataReader.OpenDataFile(string fileName)
        {
            return m_BaseDataAccess.OpenDataFile(fileName);
        }

        /// <summary>
        /// Closes the current data file.  
        /// </summary>
        void IMsdrDataReader.CloseDataFile()
        {
            m_BaseDataAccess.CloseDataFile();
        }

        /// <summary>
        /// Load any new data that was acquired since the data file was opened.
        /// </summary>
        /// <returns>true if the refresh succeeded</returns>
        /// <remarks>
        /// This method only works for online data streaming in realtime during acquisition.  Causes intentional loss of 
        /// thread safety by forcing a reload of cached tables.  Any DataTables exposed by the MSD1DataReader will 
        /// change after this method is called.
        /// </remarks>
        [Obsolete]
        bool IMsdrDataReader.RefreshDataFile(out bool isNewDataPresent)
        {
            return m_BaseDataAccess.RefreshDataFile(out isNewDataPresent);
        }

        /// <summary>
        /// Get information about the current data file.
        /// </summary>
        IBDAFileInformation IMsdrDataReader.FileInformation
        {
            get
            {
                return m_BaseDataAccess.FileInformation;
            }
        }

        /// <summary>
        /// Get mass spec specific information about the current data file.
        /// </summary>
        IBDAMSScanFileInformation IMsdrDataReader.MSScanFileInformation
        {
            get
            {
                IBDAMSScanFileInformation msScanFileInformation = null;
                IBDAFileInformation fileInformation = m_BaseDataAccess.FileInformation;

                if (fileInformation != null)
                {
                    msScanFileInformation = fileInformation.MSScanFileInformation;
                }
                return msScanFileInformation;
            }
        }

        /// <summary>
        /// Return mass spec specific information about a particular chromatogram retention time in the current data file.
        /// </summary>
        /// <param name="retentionTime">time of chromatogram scan</param>
        /// <returns>MS scan file information</returns>
        IBDAMSScanFileInformation IMsdrDataReader.GetMSScanInformation(double retentionTime)
        {
            return m_BaseDataAccess.GetMSScanInformation(retentionTime);
        }

       	/// <summary>
        /// Gets or sets the default path for searching for tuning schema (.xsd) files
        /// </summary>
        string IMsdrDataReader.SchemaDefaultDirectory
        {
            set { m_BaseDataAccess.SchemaDefaultDirectory = value; }
            get { return m_BaseDataAccess.SchemaDefaultDirectory; }
        }

        /// <summary>
        /// Get actuals recorded during data acquisition.  These are measured values for various instrument
        /// settings like flow and temperature.  Actuals for nonms devices are also included here.
        /// </summary>
        IBDAActuals IMsdrDataReader.ActualsInformation
        {
            // The data access object itself serves as the actuals source, so actuals always
            // reflect the currently open file.
            get { return m_BaseDataAccess; }
        }

        /// <summary>
        /// Get the MSD1DataReader version number for informational purposes.
        /// </summary>
        string IMsdrDataReader.Version
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Get the total ion chromatogram (TIC) for the entire file.
        /// </summary>
        /// <returns>TIC</returns>
        /// <remarks>
        /// Xarray of the return is scan times, Yarray is scan abundance.
        /// There will be no charge states or bin offsets provided with the TIC.
        /// </remarks>
        IBDAChromData IMsdrDataReader.GetTIC()
        {
            try
            {
                IBDAChromFilter ChromFilter = new BDAChromFilter();
                ChromFilter.ChromatogramType = ChromType.Total_Ion_Current;
                // Only the first chromatogram is returned, so an empty result array fails here
                // with an index exception that is logged and rethrown.
                IBDAChromData[] chroms = m_BaseDataAccess.GetChromatogram(ChromFilter);

                return (chroms[0]);
            }
            catch (Exception chromE)
            {
                MSUF.DumpTraceWithStack(chromE);
                throw;
            }
        }

        /// <summary>
        /// Get the total ion chromatogram (TIC) for a time span and optional single ionization mode, scan type and ion polarity filters.
        /// </summary>
        /// <param name="startTime">Data start time (inclusive)</param>
        /// <param name="endTime">Data end time  (inclusive)</param>
        /// <param name="scanType">single scan type filter to apply as a filter or use MSScanType.Undefined for no filtering.</param>
        /// <param name="ionPolarity">single scan ion polarity filter to apply as a filter or use IonPolarity.Undefined for no filtering.</param>
        /// <param name="ionMode">single scan ionization mode filter to apply as a filter or use IonizationMode.Undefined for no filtering.</param>
        /// <returns>TIC extracted for the specified time span (default is entire file) after applying ionization mode, scan type and ion polarity filters, if any.</returns>
        /// <remarks>
        /// Xarray of the return is scan times, Yarray is scan abundance.
        /// TIC is extracted by summing together all scans that meet the provided filters for each livetime point in the provided range.
        /// The method GetSpectrum can be used to extract individual scan spectra matching the scan time, scan type, etc provided here
        /// if the data is needed in a spectrum format.
        /// </remarks>
        IBDAChromData IMsdrDataReader.GetTIC(double startTime, double endTime, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode)
        {
            IBDAChromFilter ChromFilter = new BDAChromFilter();
            ChromFilter.ChromatogramType = ChromType.Total_Ion_Current;
            // Unlike GetTIC() with no arguments, an empty result here is not logged before the
            // index exception reaches the caller.
            IBDAChromData[] chroms = GetChromatogramsFromBase(ChromFilter, startTime, endTime, scanType, ionPolarity, ionMode);
            return (chroms[0]);
        }

        /// <summary>
        /// Get the base peak chromatogram (BPC) for the entire file
        /// </summary>
        /// <returns>BPC</returns>
        /// <remarks>
        /// xArray of the return is scan times, yArray is scan abundance.
        /// There will be no charge states or bin offsets provided with the BPC.
        /// </remarks>
        IBDAChromData IMsdrDataReader.GetBPC()
        {
            try
            {
                IBDAChromFilter ChromFilter = new BDAChromFilter();
                ChromFilter.ChromatogramType = ChromType.Base_Peak;
                IBDAChromData[] chroms = m_BaseDataAccess.GetChromatogram(ChromFilter);

                return (chroms[0]);
            }
            catch (Exception chromE)
            {
                MSUF.DumpTraceWithStack(chromE);
                throw;
            }
        }

        /// <summary>
        /// Get the base peak chromatogram (BPC) for a time span and optional single ionization mode, scan type and ion polarity filters.
        /// </summary>
        /// <param name="startTime">Data start time (inclusive)</param>
        /// <param name="endTime">Data end time (inclusive)</param>
        /// <param name="scanType">single scan type filter to apply as a filter or use MSScanType.Undefined for no filtering. </param>
        /// <param name="ionPolarity">single scan ion polarity filter to apply as a filter or use IonPolarity.Undefined for no filtering.</param>
        /// <param name="ionMode">single scan ionization mode filter to apply as a filter or use IonizationMode.Undefined for no filtering.</param>
         /// <returns>BPC extracted for the specified time span (default is entire file) after applying ionization mode, scan type and ion polarity filters, if any.</returns>
        /// <remarks>
        /// xArray of the return is scan times, yArray is scan abundance.
        /// There will be no charge states or bin offsets provided with the BPC.
        /// BPC is extracted by reporting the maximum value in each livetime round that meet the provided filters for each livetime point in the provided range.
        /// The method GetSpectrum can be used to extract individual scan spectra matching the scan time, scan type, etc provided here
        /// if the data is needed in a spectrum format.
        /// </remarks>
        IBDAChromData IMsdrDataReader.GetBPC(double startTime, double endTime, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode)
        {
            IBDAChromFilter ChromFilter = new BDAChromFilter();
            ChromFilter.ChromatogramType = ChromType.Base_Peak;
            IBDAChromData[] chroms = GetChromatogramsFromBase(ChromFilter, startTime, endTime, scanType, ionPolarity, ionMode);
            return (chroms[0]);
        }


        /// <summary>
        /// Extract an extracted ion chromatogram(EIC) from the in-memory data with default options applied to for 
        /// mass window conditions.
        /// </summary>
        /// <param name="massOfInterest">Xarray of masses in the mass window of interest</param>
        /// <param name="scanType">single scan type filter to apply as a filter or use MSScanType.Undefined for no filtering.</param>
        /// <param name="ionPolarity">single scan ion polarity filter to apply as a filter or use IonPolarity.Undefined for no filtering.</param>
        /// <param name="ionMode">single scan ionization mode filter to apply as a filter or use IonizationMode.Undefined for no filtering.</param>
        /// <returns>EIC</returns>
        /// <remarks>
        /// Only the summed data are returned. Each EIC has xArray of the retention times and yArray of the sum of 
        /// the values for a mass axis specified by massOfInterest.
        /// </remarks>
		[Obsolete("Obsolete.  Use GetChromatogram(IBDAChromFilter filter) instead.", false)]
        IBDAChromData IMsdrDataReader.GetEIC(double[] massOfInterest, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode)
        {
            throw new Exception("Function is obsolete.  Use GetChromatogram(IBDAChromFilter filters) instead.");
        }


        /// <summary>
        /// Extract several Extracted Ion chromatograms(EICs) from the in-memory data with default options applied to for 
        /// mass window conditions.
        /// </summary>
        /// <param name="massOfInterest">Xarray of masses of in the mass window of interest</param>
        /// <param name="scanType">single scan type filter to apply as a filter or use MSScanType.Undefined for no filtering.</param>
        /// <param name="ionPolarity">single scan ion polarity filter to apply as a filter or use IonPolarity.Undefined for no filtering.</param>
        /// <param name="ionMode">single scan ionization mode filter to apply as a filter or use IonizationMode.Undefined for no filtering.</param>
        /// <returns>EIC for each m/z value</returns>
        /// <remarks>
        /// The values for each entry in the massOfInterest array are compared to each value for the mass
        /// axis of each spectrum. If any are within 0.4999 (nominal unit) of the mass value for that spectrum
        /// range, then the values are all added together as counts. Here, a slightly
        /// different multiple EIC technique is used to extract all possible data from the same range. This 
        /// allows the user to perform additional calculations on the files and to compare the results. The returned
        /// EICs are arranged in the same order as the masses were provided.
        /// </remarks>
        [Obsolete("Obsolete.  Use GetChromatogram(IBDAChromFilter filter) instead.", false)]
        IBDAChromData[] IMsdrDataReader.GetEICForEachMass(double[] massOfInterest, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode)
        {
            throw new Exception("Function is obsolete.  Use GetChromatogram(IBDAChromFilter filters) instead.");
        }

        /// <summary>
        /// Get one or more chromatograms of any type from the in-memory data with matching filter settings.
        /// </summary>
        /// <param name="chromFilter">Specify the conditions for the chromatogram such as the scantype, ionization mode, ion polarity, mass range, and isolation fragmentation window.</param>
        /// <returns>Array of chormatograms for every filter in the array received.</returns>
        /// <remarks>
        /// Any numbers in the filter that have not had a value entered during initialization with the constant, notAnum, will be ignored. Strings that have not had a value entered will be ignored,
        /// as will enumerations that are set to Undefined.
        /// Any given chromatogram may include charge state data or bin offset data depending upon its method of processing.
        /// The method GetSpectrum can be used to extract individual scan spectra matching the scan time, scan type, etc provided here
        /// if the data is needed in a spectrum format.
        /// </remarks>
        IBDAChromData[] IMsdrDataReader.GetChromatogram(IBDAChromFilter chromFilter)
        {
            return m_BaseDataAccess.GetChromatogram(chromFilter);
        }

        /// <summary>
        /// Extract a spectrum from the data with no additional peak filtering.
        /// </summary>
        /// <param name="rowNumber">The integer index to the scan record from which to extract a single spectrum</param>
        /// <returns>Spectrum</returns>
        IBDASpecData IMsdrDataReader.GetSpectrum(int rowNumber, IMsdrPeakFilter peakMSFilter, IMsdrPeakFilter peakMSMSFilter)
        {
            bool PeakFinding = false;
            bool bConvertData = true;
            // When peak finding is requested, the raw data is read without conversion to mass
            // units, because peak finding runs first and converts afterwards.
            if (peakMSFilter != null || peakMSMSFilter != null)
            {
                PeakFinding = true;
                bConvertData = false;
                // check both are not null 
                if (peakMSFilter == null || peakMSMSFilter == null)
                {
                    throw (new Exception("Both peak filters must be specified if either is non-null, though they may have different values."));
                }
            }

            IBDASpecData spectrum = m_BaseDataAccess.ReadSpectrum(rowNumber, bConvertData);
            if (PeakFinding)
            {
                IBDASpecData[] m = new BDASpecData[1];
                m[0] = spectrum;
                // The same spectrum is run through FindPeaksInSpectrum, which picks the MS or
                // MS/MS filter by its MS level, and is converted to mass units after that.
                m = FindPeaksInSpectrum(m, peakMSFilter, peakMSMSFilter, true, true);
                spectrum = m[0];
            }
            return (spectrum);
        }

        IBDASpecData IMsdrDataReader.GetSpectrum(int rowNumber, IMsdrPeakFilter peakMSFilter, IMsdrPeakFilter peakMSMSFilter, DesiredMSStorageType storageType)
        {
            bool PeakFinding = false;
            bool bConvertData = true;
            if (peakMSFilter != null || peakMSMSFilter != null)
            {
                PeakFinding = true;
                bConvertData = false;
                // check both are not null
                if (peakMSFilter == null || peakMSMSFilter == null)
                {
                    throw (new Exception("Both peak filters must be specified if either is non-null, though they may have different values."));
                }
            }

            IBDASpecData spectrum = m_BaseDataAccess.ReadSpectrum(rowNumber, bConvertData, storageType);
            if (PeakFinding)
            {
                IBDASpecData[] m = new BDASpecData[1];
                m[0] = spectrum;
                m = FindPeaksInSpectrum(m, peakMSFilter, peakMSMSFilter, true, true);
                spectrum = m[0];
            }
            return (spectrum);
        }

        /// <summary>
        /// Extract one or more spectra from the data with no additional peak filtering.
        /// </summary>
        /// <param name="specFilter">An object specifying multiple criteria for identifying which spectra to combine together.</param>
        /// <returns>Array of Spectrum</returns>
        ///<remarks>
        /// If TOF data is stored as an Average then they will be converted into Refspec data and then added together. 
        ///The concept of Refspec data is that it is a waveform of values related to the pusher pulses time.
        ///The array represents a single pusher pulses 'set', this set has a characteristic delay time which they center around (CalToTime), but the times could include a range above and below this
        ///delay time. For example if the instrument is set to 8 GHz for 200 us then the values in the array would range -25 nanoseconds to about +40 nanoseconds centered around 0.0. The CalToTime could be
        ///a value like 20 microseconds and then the reference spectrum times would obviously range from (20 - 25 nanoseconds) to (20 + 40 nanoseconds). Note another similar but slightly different point...the array
        ///of values within a reference spectrum do not have to represent linear steps...since we try to put the array into increasing order, you could see some similarity between the X-axis of a Reference Spectrum
        ///and the X-axis for the original MSScan data, namely that the original data has less time points towards the beginning of the scan (lower mass values) and increasing time points
        ///as the scan got later into the 200 us time period (corresponding to increasing mass values). I am not going to attempt to predict what the times could look like for centroid data...they could have
        ///very large time separations between points or very small. In general we find they seem to range from about separations of 250 nanoseconds at early times and get closer together as the times get later.
        ///</remarks>
        IBDASpecData[] IMsdrDataReader.GetSpectrum(IBDASpecFilter specFilter)
        {
            if (specFilter == null)
            {
                throw new ArgumentNullException("Spectrum Filter can not be null");
            }
            return m_BaseDataAccess.ReadSpectrum(specFilter);
        }

        /// <summary>
        /// Extract one or more spectra from the data with specified peak filtering.
        /// </summary>
        /// <param name="specFilter">An object specifying multiple criteria for identifying which spectra to combine together.</param>
        /// <param name="peakFilter">An object specifying multiple settings to control how peak-detect data are generated.</param>
        /// <returns>Array of peak-filtered Spectrum</returns>
        /// <remarks>
        /// GetSpectrum with this method signature always returns spectrum as peak filtered centroid type.  
        /// If TOF data is stored as an Average then they will be converted into Reference Spectrum TOF data before peaks are extracted.
        /// If TOF data is stored as ReferenceSpectrum data then throws  an exception since there is no way to do peak filtering on the 
        /// ReferenceSpectrum data because gap and centroid traces are not peaks. ReferenceSpectra are also restricted from being passed to feature finding
        /// as template traces due to a fundamental difference between ReferenceSpectra and NON-TOF centroids. Only centroids are allowed.
        ///</remarks>
        IBDASpecData[] IMsdrDataReader.GetSpectrum(IBDASpecFilter specFilter, IMsdrPeakFilter peakFilter)
        {
            if (specFilter == null)
            {
                throw new ArgumentNullException("Spectrum Filter can not be null");
            }

            bool convertToMassNeeded = true;
            // With peak filtering, the spectrum is always read in time units so the peak finder
            // can work on it. It is converted back to mass units afterwards only if the caller
            // asked for mass units.
            if (peakFilter != null)
            {
                if (specFilter.MassUnits == false)
                {
                    convertToMassNeeded = false;
                }
                specFilter.MassUnits = false;
                // Peak detected data is preferred and profile data is the fallback, so the peak
                // finder only has to handle the profile case.
                specFilter.DesiredMSStorageType = DesiredMSStorageType.PeakElseProfile;
            }

            return GetPeakDetectedSpectrum(specFilter, peakFilter, convertToMassNeeded);


        }

        /// <summary>
        /// Extract a spectrum from the data by retention time (chromatogram scantime) with a GetSpectrum-like filtering and specified peak filtering.
        /// </summary>
        /// <param name="retentionTime">Retention time (scan time) of the spectrum to be extracted.</param>
        /// <param name="scanType">single scan type filter to apply as a filter or use MSScanType.Undefined for no filtering.</param>
        /// <param name="ionPolarity">single scan ion polarity filter to apply as a filter or use IonPolarity.Undefined for no filtering.</param>
        /// <param name="ionMode">single scan ionization mode filter to apply as a filter or use IonizationMode.Undefined for no filtering.</param>
        /// <param name="peakFilter">An object specifying multiple settings to control how peak-detect spectra are generated.</param>
        /// <returns>Peak-detect Spectrum</returns>
        /// <remarks>
        /// GetSpectrum with this method signature always returns spectrum as peak filtered centroid type.  
        /// If TOF data stored as an Average are encountered then they will be converted into Refspec data and then combined together. "a single data scan".
        /// If TOF data is stored as ReferenceSpectrum data then the xArray stores the TOF time of the sample relative to the calibration start time. In the
        /// returned spectrum.   The Centroided data points closest to the defined baseline will also be returned as part of the RefSpec data in the 
        /// GapData/GapValue properties and may be displayed by certain applications.
        /// </remarks>
        IBDASpecData IMsdrDataReader.GetSpectrum(double retentionTime, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode, IMsdrPeakFilter peakFilter)
        {
            return ((IMsdrDataReader)this).GetSpectrum(retentionTime, scanType, ionPolarity, ionMode, peakFilter, true);
        }

        /// <summary>
        /// Extract a spectrum from the data by retention time (chromatogram scantime) with a GetSpectrum-like filtering and specified peak filtering.
        /// </summary>
        /// <param name="retentionTime">Retention time (scan time) of the spectrum to be extracted.</param>
        /// <param name="scanType">single scan type filter to apply as a filter or use MSScanType.Undefined for no filtering.</param>
        /// <param name="ionPolarity">single scan ion polarity filter to apply as a filter or use IonPolarity.Undefined for no filtering.</param>
        /// <param name="ionMode">single scan ionization mode filter to apply as a filter or use IonizationMode.Undefined for no filtering.</param>
        /// <param name="peakFilter">An object specifying multiple settings to control how peak-detect spectra are generated.</param>
        /// <param name="peakFilterOnCentroid">Indicates whether the threshhold filtering happens on the centroided data selection or the profile data selection.</param>
        /// <returns>Peak-detect Spectrum</returns>
        /// <remarks>
        /// GetSpectrum with this method signature always returns spectrum as peak filtered centroid type.  
        /// If TOF data stored as an Average are encountered then they will be converted into Refspec data and then combined together. "a single data scan".
        /// If TOF data is stored as ReferenceSpectrum data then the xArray stores the TOF time of the sample relative to the calibration start time. In the
        /// returned spectrum.   The Centroided data points closest to the defined baseline will also be returned as part of the RefSpec data in the 
        /// GapData/GapValue properties and may be displayed by certain applications.
        /// </remarks>
        IBDASpecData IMsdrDataReader.GetSpectrum(double retentionTime, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode, IMsdrPeakFilter peakFilter, bool peakFilterOnCentroid)
        {
            IBDASpecFilter specFilter = new BDASpecFilter();
            specFilter.SpectrumType = SpecType.MassSpectrum;
            specFilter.DesiredMSStorageType = DesiredMSStorageType.PeakElseProfile;
            // Mass units are requested directly only when no peak filtering follows. Otherwise the
            // data stays in time units until peaks are found.
            if (peakFilter == null)
            {
                specFilter.MassUnits = true;
            }
            else
            {
                specFilter.MassUnits = false;
            }

            // A single retention time becomes a zero-width range, with Min equal to Max, which
            // selects the scan at that time.
            if (retentionTime >= 0)
            {
                MinMaxRange peakRange = new MinMaxRange();
                peakRange.Min = retentionTime;
                peakRange.Max = retentionTime;
                IRange[] peakRanges = new IRange[1];
                peakRanges[0] = peakRange;
                specFilter.ScanRange = peakRanges;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Retention Time cannot be < 0");
            }
            specFilter.MSScanTypeFilter = scanType;
            specFilter.IonizationMode = ionMode;
            specFilter.IonPolarityFilter = ionPolarity;

            IBDASpecData[] spectrum = GetPeakDetectedSpectrum(specFilter, peakFilter, true, peakFilterOnCentroid);

            // Only the first matching spectrum is returned, and an empty result throws an index
            // exception.
            return (spectrum[0]);
        }

        /// <summary>
        /// Get the spectrum of a given retention time range after peak detection.
        /// </summary>
        /// <param name="rtRange">Range of retention time</param>
        /// <returns>Feature Spectrum</returns>
        /// <remarks>
		/// Obsolete: Use GetSpectrum(IBDASpecFilter filter) instead.
        /// </remarks>
		[Obsolete("Obsolete.  Use GetSpectrum(IBDASpecFilter filter) instead.", false)]
        IBDASpecData IMsdrDataReader.GetSpectrum(IRange rtRange, IMsdrPeakFilter peakFilter)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Get the spectrum of one or more given retention time ranges after peak detection.
        /// </summary>
        /// <remarks>
		/// Obsolete: Use GetSpectrum(IBDASpecFilter filter) instead.
        /// </remarks>
		[Obsolete("Obsolete.  Use GetSpectrum(IBDASpecFilter filter) instead.", false)]
        IBDASpecData IMsdrDataReader.GetSpectrum(IRange[] rtRanges, IMsdrPeakFilter peakFilter)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Find a monoisotopic mass for each peak-detect record by running charge state
        /// assignment with a neutral mass measured. 
        /// </summary> 
        /// <param name="spectrum">Peak-Detect spectrum</param>
        /// <param name="csaFilter">Filter information used for charge state assignment</param>
        /// <returns>
        /// The original spectrum is modified in place if there are any potential deisotoped
        /// monoisotopic outputs. 
        /// The xArray monoisotopic mass value for each centroid record at 1 zValue, another
        /// centroid record at z+n where n is the assigned charge state is added to the array with
        /// the abundance for the monoisotopic centroid record. Any deisotoped
        /// monoisotopic peak-detect records that are not the most abundant peak
        /// for the monoisotopic isotope cluster are removed from the final spectrum.
        /// On all other outputs the original input spectrum is unchanged.
        /// </returns>
        void IMsdrDataReader.Deisotope(IBDASpecData spectrum, IMsdrChargeStateAssignmentFilter csaFilter)
        {
            if (spectrum == null)
                throw new ArgumentNullException("spectrum");
            if (csaFilter == null)
                throw new ArgumentNullException("csaFilter");
            if (spectrum.MSStorageMode != MSStorageMode.PeakDetectedData)
            {
                throw new ArgumentException("Input spectrum must be a peak detected spectrum");
            }
            // An empty peak detected spectrum is returned unchanged, which avoids the exception
            // ChargeStateAssignment throws on empty input.
            if (spectrum.XArray.Length > 0)
            {
                ChargeStateAssignment csa = new ChargeStateAssignment();
                csa.Deisotope(spectrum, csaFilter);
            }
        }

        /// <summary>
        /// Get the scan record for the given scan number
        /// </summary>
        /// <param name="rowNumber">Scan number</param>
        /// <returns>Scan record corresponds to the scan number</returns>
        IMSScanRecord IMsdrDataReader.GetScanRecord(int rowNumber)
        {
            // The raw scan record is wrapped in an MSScanRecord object before it is returned to
            // callers.
            return new MSScanRecord(m_BaseDataAccess.GetScanRecord(rowNumber));
        }

        /// <summary>
        /// Obtain all sample data from the instrument.
        /// Returns an array of BDASampleData values.
        /// </summary>
        /// <returns>array of sample data(s)</returns>
        /// <remarks>
        /// This data is only available for instruments that support the gathering
        /// of sample data.  Most of the instruments with multiple reaction monitoring
        /// support this.
        /// </remarks>
        IBDASampleData[] IMsdrDataReader.GetSampleCollection()
        {
            return m_BaseDataAccess.GetSampleCollection(SampleCategory.SampleCategoryMSAcquisition);
        }

        private IBDAChromData[] GetChromatogramsFromBase(IBDAChromFilter extractChrom, double startTime, double endTime, MSScanType scanType, IonPolarity ionPolarity, IonizationMode ionMode)
        {
            if (extractChrom == null)
            {
                throw new ArgumentNullException("Extract chromatogram filter");
            }
            try
            {
                double dummy;
                // Swapping the start and end times lets callers pass the range in either order.
                // After the swap only a negative start is rejected.
                if (startTime > endTime)
                {
                    dummy = startTime;
                    startTime = endTime;
                    endTime = dummy;
                }
                if (startTime >= 0 && endTime >= startTime)
                {
                    MinMaxRange ScanRange = new MinMaxRange();
                    ScanRange.Min = startTime;
                    ScanRange.Max = endTime;
                    // A single IRange is assigned here, while GetSpectrum passes an array.
                    extractChrom.ScanRange = ScanRange;
                }
                else
                {
                    throw (new ArgumentOutOfRangeException("Start time and End Time"));
                }
                extractChrom.MSScanTypeFilter = scanType;
                extractChrom.IonPolarityFilter = ionPolarity;
                extractChrom.IonizationMode = ionMode;
                return m_BaseDataAccess.GetChromatogram(extractChrom);
            }
            catch
            {
                throw;
            }
        }

        private IBDASpecData[] GetPeakDetectedSpectrum(IBDASpecFilter spectrumRequest, IMsdrPeakFilter peakFilters, bool bConverPeaktoMassNeeded)
        {
            return (GetPeakDetectedSpectrum(spectrumRequest, peakFilters, bConverPeaktoMassNeeded, true));
        }

        private IBDASpecData[] GetPeakDetectedSpectrum(IBDASpecFilter spectrumRequest, IMsdrPeakFilter peakFilters, bool bConverPeaktoMassNeeded, bool peakFilterOnCentroid)
        {
            IBDASpecData[] spectrumData = m_BaseDataAccess.ReadSpectrum(spectrumRequest);
            if (peakFilters != null)
            {
                spectrumData = FindPeaksInSpectrum(spectrumData, peakFilters, peakFilters, bConverPeaktoMassNeeded, peakFilterOnCentroid);
            }

            return spectrumData;
        }

        private IBDASpecData[] FindPeaksInSpectrum(IBDASpecData[] specDataArray, IMsdrPeakFilter peakMSFilters, IMsdrPeakFilter peakMSMSFilters, bool bConverPeaktoMassNeeded, bool peakFilterOnCentroid)
        {
            if (peakMSFilters == null && peakMSMSFilters == null)
            {
                return specDataArray;
            }
            PeakFilterParamWrapper filterParams1 = new PeakFilterParamWrapper();
            // A MaxPeakCount of zero means there is no limit on the number of peaks. A
            // non-positive MaxNumPeaks leaves it at zero.
            filterParams1.MaxPeakCount = 0;
            // Both filters are dereferenced, so every caller passes both filters or neither.
            filterParams1.PkHtThresholdAbs = peakMSFilters.AbsoluteThreshold;
            filterParams1.PkHtThresholdPct = peakMSFilters.RelativeThreshold;
            if (peakMSFilters.MaxNumPeaks > 0)
            {
                filterParams1.MaxPeakCount = peakMSFilters.MaxNumPeaks;
            }
            PeakFilterParamWrapper filterParams2 = new PeakFilterParamWrapper();
            filterParams2.MaxPeakCount = 0;
            filterParams2.PkHtThresholdAbs = peakMSMSFilters.AbsoluteThreshold;
            filterParams2.PkHtThresholdPct = peakMSMSFilters.RelativeThreshold;
            if (peakMSMSFilters.MaxNumPeaks > 0)
            {
                filterParams2.MaxPeakCount = peakMSMSFilters.MaxNumPeaks;
            }

            int arrayCount = specDataArray.Length;
            for (int i = 0; i < arrayCount; ++i)
            {
                PeakFilterParamWrapper filterParams;
                IBDASpecData specData = specDataArray[i];
                BDASpecData specDataClass = specData as BDASpecData;
                // MS/MS spectra use the second filter. Every other MS level, including MS1 and
                // undefined, uses the first.
                if (specData.MSLevelInfo == MSLevel.MSMS)
                {
                    filterParams = filterParams2;
                }
                else
                {
                    filterParams = filterParams1;
                }
                if (specData.MSStorageMode == MSStorageMode.ProfileSpectrum)
                {
                    // Profile data is turned into centroids by the peak finder, which also
                    // replaces the spectrum reference. The array slot is updated to hold the
                    // result.
                    m_PeakFinder.ConvertProfileSpecToPeak(ref specData, filterParams);
                    if (bConverPeaktoMassNeeded)
                    {
                        specData.ConvertDataToMassUnits();
                    }
                    specDataArray[i] = specData;
                }
                else
                {
                    // Data that is already centroided is only threshold filtered, and only when
                    // filtering on centroids is requested. The top-N cut is applied only when
                    // MaxPeakCount is positive.
                    if (peakFilterOnCentroid)
                    {
                        bool filterNeeded = false;
                        if (filterParams.MaxPeakCount > 0)
                        {
                            filterNeeded = true;
                        }
                        double[] xArray = specData.XArray;
                        float[] yArray = specData.YArray;
                        BaseUtilities.FilterPeaks(ref xArray, ref yArray, filterParams.PkHtThresholdAbs, filterParams.PkHtThresholdPct, filterNeeded, filterParams.MaxPeakCount);
                        // SetData is called on the cast class instance, so a spectrum that is not
                        // a BDASpecData fails here.
                        specDataClass.SetData(xArray, yArray);
                    }
                    // Centroid data read in time units is converted to mass units only when
                    // requested and only if it is not already in mass units.
                    if (bConverPeaktoMassNeeded == true && specData.IsDataInMassUnit == false)
                        specData.ConvertDataToMassUnits();
                }
            }
            return specDataArray;
        }

        /// <summary>
        /// Obtain a list of non-ms devices for the current data file.
        /// </summary>
        public IDeviceInfo[] GetNonmsDevices()
        {
            List<IDeviceInfo> list = new List<IDeviceInfo>();
            try
            {
                if (m_BaseDataAccess.FileInformation != null)
                {
                    DataTable nonmsDevTable = m_BaseDataAccess.FileInformation.GetDeviceTable(StoredDataType.NonMS);
                    if (nonmsDevTable != null)
                    {
                        DataRowCollection col = nonmsDevTable.Rows;
                        int ndevices = col.Count;
                        DataRow dr = null;
                        for (int i = 0; i < ndevices; i++)
                        {
                            DeviceInfo devInfo = new DeviceInfo();
                            dr = col[i];
                            // These casts throw on DBNull or a type mismatch. The catch then
                            // returns only the devices collected up to that row.
                            devInfo.DeviceName = (string)dr["Name"];
                            devInfo.OrdinalNumber = (int)dr["OrdinalNumber"];
                            devInfo.DeviceType = (DeviceType)dr["Type"];
                            // Don't report TCC devs and other unsupported device types
                            if (
                                devInfo.DeviceType != DeviceType.CollisionCell
                                && devInfo.DeviceType != DeviceType.TCC
                                && devInfo.DeviceType != DeviceType.UnknownNonMS
                                && devInfo.DeviceType != DeviceType.UnkownMS
                                && devInfo.DeviceType != DeviceType.observer
                                )
                            {
                                list.Add(devInfo);
                            }
                        }
                    }
                }
                return list.ToArray();
            }
            catch (Exception e)
            {
                MSUF.DumpTraceWithStack(e);
                return list.ToArray();
            }
        }
        /// <summary>
        /// Obtain a list of signals for a non-ms device in the current data file.
        /// </summary>
        /// <param name="dev">Device to check signals for</param>
        public ISignalInfo[] GetSignalInfo(IDeviceInfo dev, StoredDataType type)
        {
            try
            {
                ISignalInfo[] sigs = new ISignalInfo[0];
                if (m_BaseDataAccess.FileInformation != null)
                {
                    // Need to include instrument number below or results are not correct.
                    DataTable sigTable = m_BaseDataAccess.FileInformation.GetSignalTable(dev.DeviceName + dev.OrdinalNumber.ToString(), type);
                    if (sigTable != null)
                    {
                        DataRowCollection col = sigTable.Rows;
                        int nsigs = col.Count;
                        sigs = new ISignalInfo[nsigs];
                        DataRow dr = null;
                        for (int i = 0; i < nsigs; i++)
                        {
                            SignalInfo sigDesc = new SignalInfo();
                            dr = col[i];
                            sigDesc.SignalName = (string)dr["SignalName"];
                            sigDesc.DeviceInformation = dev;
                            sigs[i] = sigDesc;
                        }
                    }
                }
                return sigs;
            }
            catch (Exception e)
            {
                MSUF.DumpTraceWithStack(e);
                // Any failure, including a null device, gives an empty array instead of an
                // exception.
                return new ISignalInfo[0];
            }
        }
        /// <summary>
        /// Obtain a signal from a non-ms device in the current data file.
        /// </summary>
        /// <param name="sig">Signal to retreive</param>
        public IBDAChromData GetSignal(ISignalInfo sig)
        {
            try
            {
                IBDAChromFilter filter = new BDAChromFilter();
                filter.ChromatogramType = ChromType.Signal;
                filter.SignalName = sig.SignalName;
                filter.DeviceName = sig.DeviceInformation.DeviceName;
                filter.OrdinalNumber = sig.DeviceInformation.OrdinalNumber;
                IBDAChromData[] chroms = m_BaseDataAccess.GetChromatogram(filter);
                // Exactly one matching chromatogram is expected. Zero matches or more than one
                // both give null.
                if (chroms.Length == 1)
                {

                    return (chroms[0]);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                MSUF.DumpTraceWithStack(e);
                return null;
            }
        }
        /// <summary>
        /// Obtain a TWC from a non-ms device in the current data file.
        /// </summary>
        /// <param name="dev">Device with TWC</param>
        public IBDAChromData GetTWC(IDeviceInfo dev)
        {
            try
            {
                IBDAChromFilter filter = new BDAChromFilter();
                filter.ChromatogramType = ChromType.TotalSignal;
                filter.DeviceName = dev.DeviceName;
                filter.OrdinalNumber = dev.OrdinalNumber;
                IBDAChromData[] chroms = m_BaseDataAccess.GetChromatogram(filter);
                if (chroms.Length == 1)
                {

                    return (chroms[0]);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                MSUF.DumpTraceWithStack(e);
                return null;
            }
        }

        /// <summary>
        /// Obtain a EWC from a non-ms device in the current data file.
        /// </summary>
        /// <param name="dev">Device with TWC</param>
        /// <param name="signal">Range of signal wavelengths</param>
        /// <param name="reference">Range of reference wavelengths</param>
        public IBDAChromData GetEWC(IDeviceInfo dev, IRange signal, IRange reference)
        {
            try
            {
                IBDAChromFilter filter = new BDAChromFilter();
                filter.ChromatogramType = ChromType.ExtractedWavelength;
                filter.DeviceName = dev.DeviceName;
                filter.OrdinalNumber = dev.OrdinalNumber;
                filter.SignalWavelength = signal;
                // The reference wavelength is always subtracted. A null reference range is passed
                // through to data access unchanged.
                filter.UseReference = true;
                filter.ReferenceWavelength = reference;
                IBDAChromData[] chroms = m_BaseDataAccess.GetChromatogram(filter);
                if (chroms.Length == 1)
                {

                    return (chroms[0]);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                MSUF.DumpTraceWithStack(e);
                return null;
            }
        }

        /// <summary>
        /// Get a UV spectrum from a non-ms device in the current data file.
        /// </summary>
        /// <param name="dev">Device to get UV from</param>
        /// <param name="scanRange">Type of Scan</param>
        public IBDASpecData[] GetUVSpectrum(IDeviceInfo dev, IRange scanRange)
        {
            try
            {
                IBDASpecFilter filter = new BDASpecFilter();
                filter.SpectrumType = SpecType.UVSpectrum;
                // Don't enforce only one range on access spec anymore.
                filter.ScanRange = new IRange[]{scanRange};
                filter.DeviceName = dev.DeviceName;
                filter.OrdinalNumber = dev.OrdinalNumber;
                return m_BaseDataAccess.ReadSpectrum(filter);
            }
            catch (Exception e)
            {
                MSUF.DumpTraceWithStack(e);
                // This method returns null on failure, while GetSignalInfo returns an empty array,
                // so callers must check for null here.
                return null;
            }

        }
    }
}
