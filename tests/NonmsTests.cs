/*
 * Exercises the reader's non-MS side against the shared sample, where the only listed device is a
 * diode array detector. Each test opens a fresh reader and finds that device through Dad. It then
 * asks for stored signals, total or extracted wavelength chromatograms, or summed UV spectra, and
 * checks the exact arrays along with the null or empty results for unknown devices and missing
 * ranges.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace MassSpecDataReaderTests
{
    public class NonmsTests
    {
        /// <summary>
        /// Takes the first listed device, which the first test shows is the only one: the DAD with
        /// ordinal 1.
        /// </summary>
        private static IDeviceInfo Dad(INonmsDataReader reader)
        {
            return reader.GetNonmsDevices()[0];
        }

        [Fact]
        public void NonmsDevicesLeaveOutUnsupportedTypes()
        {
            IDeviceInfo device = Assert.Single(((INonmsDataReader)Sample.Open()).GetNonmsDevices());
            Assert.Equal("DAD", device.DeviceName);
            Assert.Equal(1, device.OrdinalNumber);
            Assert.Equal(DeviceType.DiodeArrayDetector, device.DeviceType);
        }

        [Fact]
        public void SignalOfADevice()
        {
            INonmsDataReader reader = Sample.Open();
            ISignalInfo signal = Assert.Single(reader.GetSignalInfo(Dad(reader), StoredDataType.Chromatograms));
            Assert.Equal("DAD1 A", signal.SignalName);
            IBDAChromData chrom = reader.GetSignal(signal);
            Assert.Equal(new[] { 0, 0.5, 1.0, 1.5, 2.0, 2.5 }, chrom.XArray);
            Assert.Equal(new float[] { 0, 12, 30, 18, 6, 2 }, chrom.YArray);
        }

        [Fact]
        public void SignalsAreLookedUpByNameOrdinalNumberAndDataType()
        {
            INonmsDataReader reader = Sample.Open();
            // Lookup matches name, ordinal and data type together. The DAD has no instrument
            // curves and there is no second DAD, yet the TCC curves are found by name even though
            // GetNonmsDevices leaves TCC out.
            Assert.Empty(reader.GetSignalInfo(Dad(reader), StoredDataType.InstrumentCurves));
            Assert.Empty(reader.GetSignalInfo(new DeviceInfo { DeviceName = "DAD", OrdinalNumber = 2 }, StoredDataType.Chromatograms));
            Assert.Single(reader.GetSignalInfo(new DeviceInfo { DeviceName = "TCC", OrdinalNumber = 1 }, StoredDataType.InstrumentCurves));
            // A null device gives an empty list, while an unknown signal name makes GetSignal
            // return null.
            Assert.Empty(reader.GetSignalInfo(null, StoredDataType.Chromatograms));
            Assert.Null(reader.GetSignal(new SignalInfo { SignalName = "DAD1 B", DeviceInformation = Dad(reader) }));
        }

        [Fact]
        public void TotalWavelengthChromatogram()
        {
            INonmsDataReader reader = Sample.Open();
            // The total chromatogram has points only at 0.5, 1.0 and 1.5, unlike the six-point
            // DAD1 A signal.
            IBDAChromData twc = reader.GetTWC(Dad(reader));
            Assert.Equal(new[] { 0.5, 1.0, 1.5 }, twc.XArray);
            Assert.Equal(new float[] { 84, 130, 42 }, twc.YArray);
        }

        [Fact]
        public void ExtractedWavelengthChromatogramWithAndWithoutReference()
        {
            INonmsDataReader reader = Sample.Open();
            IRange signal = new MinMaxRange { Min = 215, Max = 245 };
            // The reference band lowers the three points by 3, 4 and 1.5 compared with the
            // unreferenced call below.
            Assert.Equal(new float[] { 27, 41, 13.5f }, reader.GetEWC(Dad(reader), signal, new MinMaxRange { Min = 275, Max = 305 }).YArray);
            Assert.Equal(new float[] { 30, 45, 15 }, reader.GetEWC(Dad(reader), signal, null).YArray);
            Assert.Null(reader.GetEWC(new DeviceInfo { DeviceName = "DAD", OrdinalNumber = 2 }, signal, null));
        }

        [Fact]
        public void UVSpectraInARangeAreAddedTogether()
        {
            INonmsDataReader reader = Sample.Open();
            // The range 0.4 to 1.1 takes the spectra at 0.5 and 1.0. Their summed intensities
            // total 214, which equals 84 plus 130 from the total chromatogram at those times.
            IBDASpecData spectrum = Assert.Single(reader.GetUVSpectrum(Dad(reader), new MinMaxRange { Min = 0.4, Max = 1.1 }));
            Assert.Equal(SpecType.UVSpectrum, spectrum.SpectrumType);
            Assert.Equal(new double[] { 200, 220, 240, 260, 280, 300 }, spectrum.XArray);
            Assert.Equal(new float[] { 30, 100, 50, 20, 10, 4 }, spectrum.YArray);
            Assert.Null(reader.GetUVSpectrum(Dad(reader), null));
        }
    }
}
