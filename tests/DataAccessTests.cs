#pragma warning disable 612, 618
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace MassSpecDataReaderTests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Undefined places no limit in each of these three filters, as PassingScans in
        /// BDADataAccess treats it, so these constants mean any type, polarity or mode.
        /// </summary>
        private const MSScanType AnyType = MSScanType.Undefined;
        private const IonPolarity AnyPolarity = IonPolarity.Undefined;
        private const IonizationMode AnyMode = IonizationMode.Undefined;

        [Fact]
        public void OpenRefreshAndClose()
        {
            // A new Guid folder keeps this copy apart from other runs. The copy is needed because
            // the test rewrites data.xml.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Copy.d");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "data.xml");
            File.Copy(Path.Combine(Sample.Folder, "data.xml"), file);
            IMsdrDataReader reader = new MassSpecDataReader();
            Assert.True(reader.OpenDataFile(folder));

            // Refreshing unchanged data succeeds but reports nothing new, since new data means
            // more scans than before the refresh.
            Assert.True(reader.RefreshDataFile(out bool isNewDataPresent));
            Assert.False(isNewDataPresent);
            XDocument document = XDocument.Load(file);
            // The appended scan carries a peaks element because each scan's TIC and base peak are
            // taken from the largest and summed abundances of its spectrum. A scan with neither
            // peaks nor profile would leave nothing to take them from, and reopening would fail.
            document.Root.Add(new XElement("scan", new XAttribute("id", 6), new XAttribute("rt", 3.0),
                new XElement("peaks", new XAttribute("x", "110"), new XAttribute("y", "70"))));
            document.Save(file);
            Assert.True(reader.RefreshDataFile(out isNewDataPresent));
            Assert.True(isNewDataPresent);
            // The count goes from 5 to 6, which is what makes isNewDataPresent true.
            Assert.Equal(6, reader.MSScanFileInformation.TotalScansPresent);

            reader.CloseDataFile();
            Assert.Null(reader.FileInformation);
            // With no file open, refresh has nothing to reopen and returns false.
            Assert.False(reader.RefreshDataFile(out isNewDataPresent));
            // Deletes the Guid folder, the parent of Copy.d, so nothing of the copy is left
            // behind.
            Directory.Delete(Path.GetDirectoryName(folder), true);
        }

        [Fact]
        public void OpenDataFileOnAFolderWithoutDataReturnsFalse()
        {
            IMsdrDataReader reader = new MassSpecDataReader();
            // The test output folder is assumed to hold no data.xml. Opening it fails, and since
            // nothing was open before, FileInformation stays null.
            Assert.False(reader.OpenDataFile(AppContext.BaseDirectory));
            Assert.Null(reader.FileInformation);
        }

        [Fact]
        public void FileInformation()
        {
            IMsdrDataReader reader = Sample.Open();
            Assert.NotNull(reader.FileInformation);
            Assert.Equal(5, reader.MSScanFileInformation.TotalScansPresent);
            // ScanTypes joins the flags of every scan with a bitwise or.
            Assert.Equal(MSScanType.Scan | MSScanType.ProductIon, reader.MSScanFileInformation.ScanTypes);
            // The scan at 1.5 lies 0.1 from 1.4, nearer than any other, so only it is described.
            // At 1.25 the scans at 1.0 and 1.5 would tie, and both would count.
            IBDAMSScanFileInformation nearest = reader.GetMSScanInformation(1.4);
            Assert.Equal(1, nearest.TotalScansPresent);
            Assert.Equal(MSScanType.ProductIon, nearest.ScanTypes);
        }

        [Fact]
        public void TicOfTheWholeFile()
        {
            IBDAChromData tic = ((IMsdrDataReader)Sample.Open()).GetTIC();
            Assert.Equal(new[] { 0.5, 1.0, 1.5, 2.0, 2.5 }, tic.XArray);
            // Each value is the summed abundance of one scan's spectrum: its peaks when the scan
            // has them, otherwise its calibrated profile.
            Assert.Equal(new float[] { 3960, 1300, 2900, 450, 50 }, tic.YArray);
        }

        [Fact]
        public void BpcOfTheWholeFile()
        {
            IBDAChromData bpc = ((IMsdrDataReader)Sample.Open()).GetBPC();
            // Each value is the largest abundance in that scan's spectrum. At 2.5 it equals the
            // scan's whole TIC of 50.
            Assert.Equal(new float[] { 1000, 800, 1000, 300, 50 }, bpc.YArray);
        }

        [Fact]
        public void TicAndBpcTakeSwappedTimesAndRejectNegativeOnes()
        {
            IMsdrDataReader reader = Sample.Open();
            // A start of 2.0 and an end of 1.0 still give the scans from 1.0 to 2.0, so the bounds
            // are put in order. The BPC values below belong to the same three scans.
            Assert.Equal(new[] { 1.0, 1.5, 2.0 }, reader.GetTIC(2.0, 1.0, AnyType, AnyPolarity, AnyMode).XArray);
            Assert.Equal(new float[] { 800, 1000, 300 }, reader.GetBPC(2.0, 1.0, AnyType, AnyPolarity, AnyMode).YArray);
            // A negative start or end time is rejected with ArgumentOutOfRangeException rather
            // than clipped.
            Assert.Throws<ArgumentOutOfRangeException>(() => reader.GetTIC(-1, 1, AnyType, AnyPolarity, AnyMode));
            Assert.Throws<ArgumentOutOfRangeException>(() => reader.GetBPC(1, -1, AnyType, AnyPolarity, AnyMode));
        }

        [Fact]
        public void ScanTypePolarityAndIonizationFilters()
        {
            IMsdrDataReader reader = Sample.Open();
            // The range 0 to 3 covers every scan, so each filter alone decides: one product ion
            // scan at 1.5, one negative scan at 2.0 and one APCI scan at 2.5.
            Assert.Equal(new[] { 1.5 }, reader.GetTIC(0, 3, MSScanType.ProductIon, AnyPolarity, AnyMode).XArray);
            Assert.Equal(new[] { 2.0 }, reader.GetTIC(0, 3, AnyType, IonPolarity.Negative, AnyMode).XArray);
            Assert.Equal(new[] { 2.5 }, reader.GetBPC(0, 3, AnyType, AnyPolarity, IonizationMode.Apci).XArray);
        }

        [Fact]
        public void ChromatogramByFilterExtractsIons()
        {
            IMsdrDataReader reader = Sample.Open();
            IBDAChromFilter filter = new BDAChromFilter
            {
                ChromatogramType = ChromType.ExtractedIon,
                MzOfInterest = new IRange[] { new MinMaxRange { Min = 99.5, Max = 100.5 }, new MinMaxRange { Min = 499.9, Max = 500.6 } }
            };
            // With no ScanRange every scan gives a point. A scan with no ion inside either m/z
            // window gives 0 rather than being dropped.
            IBDAChromData eic = Assert.Single(reader.GetChromatogram(filter));
            Assert.Equal(new float[] { 2200, 0, 1600, 0, 0 }, eic.YArray);
            // Assert.Throws in xUnit demands exactly Exception, not a subclass. The message points
            // callers to GetChromatogram.
            Exception obsolete = Assert.Throws<Exception>(() => reader.GetEIC(new[] { 100.0 }, AnyType, AnyPolarity, AnyMode));
            Assert.Contains("GetChromatogram", obsolete.Message);
            Assert.Throws<Exception>(() => reader.GetEICForEachMass(new[] { 100.0 }, AnyType, AnyPolarity, AnyMode));
        }

        [Fact]
        public void SpectrumByRowWithAndWithoutStorageType()
        {
            IMsdrDataReader reader = Sample.Open();
            // Row 1 is the second scan, at 1.0. With no storage type, peaks are used when present,
            // so its three peak m/z values come back.
            IBDASpecData peaks = reader.GetSpectrum(1, null, null);
            Assert.Equal(MSStorageMode.PeakDetectedData, peaks.MSStorageMode);
            Assert.Equal(new double[] { 150, 250, 350 }, peaks.XArray);
            // Asking for Profile returns the 21 profile points instead, already converted from
            // flight times to m/z, so the fourth point lies at 150 to three decimals.
            IBDASpecData profile = reader.GetSpectrum(1, null, null, DesiredMSStorageType.Profile);
            Assert.Equal(MSStorageMode.ProfileSpectrum, profile.MSStorageMode);
            Assert.True(profile.IsDataInMassUnit);
            Assert.Equal(21, profile.XArray.Length);
            Assert.Equal(150, profile.XArray[3], 3);
        }

        [Fact]
        public void RowPastTheEndThrows()
        {
            IMsdrDataReader reader = Sample.Open();
            // Rows count from 0, so with five scans row 5 is one past the end, and both calls
            // throw ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => reader.GetSpectrum(5, null, null));
            Assert.Throws<ArgumentOutOfRangeException>(() => reader.GetScanRecord(5));
        }

        [Fact]
        public void SpectraByFilterAreAddedTogether()
        {
            IMsdrDataReader reader = Sample.Open();
            // The range 1.4 to 2.1 takes the scans at 1.5 and 2.0. Their spectra are merged into
            // one, sorted by m/z, with abundances at equal m/z added together.
            IBDASpecFilter filter = new BDASpecFilter { ScanRange = new IRange[] { new MinMaxRange { Min = 1.4, Max = 2.1 } } };
            IBDASpecData sum = Assert.Single(reader.GetSpectrum(filter));
            Assert.Equal(new double[] { 200, 300, 500 }, sum.XArray[0..3]);
            Assert.Equal(new float[] { 300, 650, 1000 }, sum.YArray[0..3]);
            // The only APCI scan lies at 2.5, outside the range, so nothing passes and an empty
            // array comes back rather than an empty spectrum.
            filter.IonizationMode = IonizationMode.Apci;
            Assert.Empty(reader.GetSpectrum(filter));
        }

        [Fact]
        public void ZeroWidthRangeTakesTheNearestScan()
        {
            IMsdrDataReader reader = Sample.Open();
            // A range with Min equal to Max takes the single nearest scan: 2.0 is 0.1 from 1.9 and
            // 1.5 is 0.4 away, so only the scan at 2.0 counts.
            IBDASpecFilter filter = new BDASpecFilter { ScanRange = new IRange[] { new MinMaxRange { Min = 1.9, Max = 1.9 } } };
            Assert.Equal(new double[] { 200, 300 }, Assert.Single(reader.GetSpectrum(filter)).XArray);
        }

        [Fact]
        public void SpectrumAtARetentionTime()
        {
            IMsdrDataReader reader = Sample.Open();
            // The scan at 0.5 comes back already in m/z, with its fourth point at 100.
            IBDASpecData profile = reader.GetSpectrum(0.5, AnyType, AnyPolarity, AnyMode, null);
            Assert.True(profile.IsDataInMassUnit);
            Assert.Equal(100, profile.XArray[3], 3);
            // A default MinMaxRange and an empty range array are both refused with a plain
            // Exception.
            Assert.Throws<Exception>(() => reader.GetSpectrum(new MinMaxRange(), null));
            Assert.Throws<Exception>(() => reader.GetSpectrum(new IRange[0], null));
        }

        [Fact]
        public void ScanRecordOfARow()
        {
            IMsdrDataReader reader = Sample.Open();
            // Row 2 is the third scan, at 1.5, and its ScanID of 3 comes from the data, not from
            // the row number.
            IMSScanRecord record = reader.GetScanRecord(2);
            Assert.Equal(3, record.ScanID);
            Assert.Equal(1.5, record.RetentionTime);
            Assert.Equal(MSLevel.MSMS, record.MSLevel);
            Assert.Equal(MSScanType.ProductIon, record.MSScanType);
            Assert.Equal(IonPolarity.Positive, record.IonPolarity);
            Assert.Equal(IonizationMode.Esi, record.IonizationMode);
            Assert.Equal(2900, record.Tic);
            Assert.Equal(500, record.BasePeakMZ);
            Assert.Equal(1000, record.BasePeakIntensity);
            Assert.Equal(500, record.MZOfInterest);
            Assert.Equal(20, record.CollisionEnergy);
            // The first scan's base peak m/z matches 100 only to three decimals, because it is
            // found on the calibrated profile.
            Assert.Equal(100, reader.GetScanRecord(0).BasePeakMZ, 3);
            Assert.True(reader.GetScanRecord(4).IsFragmentorVoltageDynamic);
            // The scan at row 4 declares time segment 2. A scan without one reads as segment 0 in
            // BDADataAccess.
            Assert.Equal(2, reader.GetScanRecord(4).TimeSegment);
        }

        [Fact]
        public void SamplesOfTheAcquisition()
        {
            IBDASampleData[] samples = ((IMsdrDataReader)Sample.Open()).GetSampleCollection();
            Assert.Equal(new[] { "Sample Name", "Operator" }, Array.ConvertAll(samples, s => s.Name));
            Assert.Equal("Mix 1", samples[0].Value);
        }

        [Fact]
        public void Actuals()
        {
            IBDAActuals actuals = ((IMsdrDataReader)Sample.Open()).ActualsInformation;
            Assert.Equal(new[] { "Gas Temp" }, actuals.GetActualNames());
            actuals.GetActualValue("Gas Temp", out double[] times, out double[] values);
            Assert.Equal(new[] { 0.5, 1.0, 1.5 }, times);
            // Times and values pair up by index, for example 300 at 0.5 and 299.5 at 1.5.
            Assert.Equal(new[] { 300, 301, 299.5 }, values);
        }

        [Fact]
        public void SettingsAndVersion()
        {
            IMsdrDataReader reader = new MassSpecDataReader();
            reader.SchemaDefaultDirectory = "/schemas";
            Assert.Equal("/schemas", reader.SchemaDefaultDirectory);
            // Version is fixed text and is available with no file open.
            Assert.Equal("8.0", reader.Version);
        }

        [Fact]
        public void FormatMessageStringReadsTheLibraryResources()
        {
            // Caught names a resource of the library, so its text comes back rather than the key,
            // even with an empty argument array.
            Assert.Equal("MassSpecDataReader caught an exception:", MSUF.FormatMessageString("Caught", new object[0]));
        }

        [Fact]
        public void FormatMessageStringFallbacks()
        {
            // A null argument array gives an empty string, not the resource text.
            Assert.Equal("", MSUF.FormatMessageString("Caught", null));
            Assert.Equal("Row 7", MSUF.FormatMessageString("Row {0}", 7));
            // The placeholder {2} has no matching argument, so string.Format would throw, and the
            // text is returned as given.
            Assert.Equal("Row {0} of {2}", MSUF.FormatMessageString("Row {0} of {2}", 7, 9));
        }

        [Fact]
        public void TraceHelpersAndRangeArrayClone()
        {
            StringWriter output = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(output);
            Trace.Listeners.Add(listener);
            // The Error level lets both dumps reach Trace. The level goes back to Off and the
            // listener is removed before any assertion, so a failing check does not leave them
            // set.
            MSUF.TS.Level = TraceLevel.Error;
            MSUF.DumpTrace(new InvalidOperationException("first fault"));
            MSUF.DumpTraceWithStack(new InvalidOperationException("second fault"));
            MSUF.TS.Level = TraceLevel.Off;
            Trace.Listeners.Remove(listener);
            // Flush pushes any buffered text into the StringWriter before it is read.
            listener.Flush();
            Assert.Contains("MassSpecDataReader caught an exception:", output.ToString());
            Assert.Contains("first fault", output.ToString());
            Assert.Contains("second fault", output.ToString());

            MinMaxRange range = new MinMaxRange { Min = 1, Max = 2 };
            IRange[] copy = MSUF.RangeArrayClone(new IRange[] { range });
            // The clone holds new range objects with the same bounds, and a null array gives null.
            Assert.NotSame(range, copy[0]);
            Assert.Equal(2, ((MinMaxRange)copy[0]).Max);
            Assert.Null(MSUF.RangeArrayClone(null));
        }
    }
}
