/*
 * Checks how the reader turns scans into peak lists and deisotoped spectra from the shared sample.
 * Row 0 centroids to peaks at 100, 200 and 400 with heights 1000, 200 and 600, and row 2 is an
 * MS/MS scan. GetSpectrum applies the MS or MS/MS peak filter by scan type, and Deisotope rewrites
 * the spectrum it is given in place.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace MassSpecDataReaderTests
{
    public class PeakTests
    {
        /// <summary>
        /// A zero in a field means no limit, as Filter(0, 0, 0) keeps all three peaks of row 1.
        /// </summary>
        private static IMsdrPeakFilter Filter(double absolute, double relative, int maxPeaks)
        {
            IMsdrPeakFilter filter = new MsdrPeakFilter();
            filter.AbsoluteThreshold = absolute;
            filter.RelativeThreshold = relative;
            filter.MaxNumPeaks = maxPeaks;
            return filter;
        }

        /// <summary>
        /// Centroid positions are computed values, so they are compared after rounding to three
        /// decimals.
        /// </summary>
        private static double[] Rounded(IBDASpecData spectrum)
        {
            return Array.ConvertAll(spectrum.XArray, x => Math.Round(x, 3));
        }

        [Fact]
        public void ProfileRowGivesPeakCentroidsInMz()
        {
            IMsdrDataReader reader = Sample.Open();
            IMsdrPeakFilter filter = new MsdrPeakFilter();
            IBDASpecData spectrum = reader.GetSpectrum(0, filter, filter);
            Assert.Equal(MSStorageMode.PeakDetectedData, spectrum.MSStorageMode);
            Assert.True(spectrum.IsDataInMassUnit);
            Assert.Equal(new[] { 100, 200, 400.0 }, Rounded(spectrum));
            Assert.Equal(new float[] { 1000, 200, 600 }, spectrum.YArray);
        }

        [Fact]
        public void RowWithAStorageTypeFindsPeaksInTheFormAskedFor()
        {
            IMsdrDataReader reader = Sample.Open();
            IMsdrPeakFilter filter = Filter(0, 0, 2);
            IBDASpecData spectrum = reader.GetSpectrum(1, filter, filter, DesiredMSStorageType.Profile);
            Assert.Equal(MSStorageMode.PeakDetectedData, spectrum.MSStorageMode);
            Assert.Equal(new[] { 150, 250.0 }, Rounded(spectrum));
        }

        [Fact]
        public void SpectraByFilterWithAPeakFilterComeInMzOrFlightTime()
        {
            IMsdrDataReader reader = Sample.Open();
            IBDASpecFilter filter = new BDASpecFilter { ScanRange = new IRange[] { new MinMaxRange { Min = 0.4, Max = 0.6 } }, MassUnits = true };
            Assert.Equal(new[] { 100, 200, 400.0 }, Rounded(Assert.Single(reader.GetSpectrum(filter, new MsdrPeakFilter()))));
            filter.MassUnits = false;
            // With MassUnits off, the same peaks come back as flight times that fit t = 0.5 +
            // 0.1·√m, for example 0.5 + 0.1·√200 ≈ 1.914.
            Assert.Equal(new[] { 1.5, 1.914, 2.5 }, Rounded(Assert.Single(reader.GetSpectrum(filter, new MsdrPeakFilter()))));
        }

        [Fact]
        public void CentroidDataIsThresholdedOnlyWhenPeakFilterOnCentroid()
        {
            IMsdrDataReader reader = Sample.Open();
            IMsdrPeakFilter filter = Filter(300, 0, 0);
            // With the last argument true, the absolute threshold of 300 drops the 350 peak; with
            // false, centroid data is returned unfiltered.
            Assert.Equal(new double[] { 150, 250 }, reader.GetSpectrum(1.0, MSScanType.Undefined, IonPolarity.Undefined, IonizationMode.Undefined, filter, true).XArray);
            Assert.Equal(new double[] { 150, 250, 350 }, reader.GetSpectrum(1.0, MSScanType.Undefined, IonPolarity.Undefined, IonizationMode.Undefined, filter, false).XArray);
        }

        [Fact]
        public void RelativeAbsoluteAndPeakCountThresholds()
        {
            IMsdrDataReader reader = Sample.Open();
            // A relative 60 is 60% of the 1000 base peak, so 600 passes (the cut is inclusive) and
            // 200 does not. An absolute 601 removes the 600 peak, and a two-peak limit keeps the
            // two largest.
            Assert.Equal(new[] { 100, 400.0 }, Rounded(reader.GetSpectrum(0, Filter(0, 60, 0), Filter(0, 60, 0))));
            Assert.Equal(new[] { 100.0 }, Rounded(reader.GetSpectrum(0, Filter(601, 0, 0), Filter(601, 0, 0))));
            Assert.Equal(new[] { 100, 400.0 }, Rounded(reader.GetSpectrum(0, Filter(0, 0, 2), Filter(0, 0, 2))));
        }

        [Fact]
        public void MSMSScansUseTheMSMSFilter()
        {
            IMsdrDataReader reader = Sample.Open();
            IMsdrPeakFilter msFilter = Filter(0, 0, 0);
            IMsdrPeakFilter msmsFilter = Filter(550, 0, 0);
            // Row 2 is MS/MS, so the 550 threshold applies, while row 1 gets the open MS filter.
            Assert.Equal(new[] { 500, 500.50168 }, reader.GetSpectrum(2, msFilter, msmsFilter).XArray);
            Assert.Equal(3, reader.GetSpectrum(1, msFilter, msmsFilter).XArray.Length);
        }

        [Fact]
        public void RowOverloadWantsBothFiltersOrNone()
        {
            IMsdrDataReader reader = Sample.Open();
            // Assert.Throws matches the exact type, so a plain Exception is expected when only one
            // filter is given.
            Assert.Throws<Exception>(() => reader.GetSpectrum(0, new MsdrPeakFilter(), null));
            Assert.Throws<Exception>(() => reader.GetSpectrum(0, null, new MsdrPeakFilter()));
        }

        [Fact]
        public void DeisotopeCollapsesAChargeTwoCluster()
        {
            IMsdrDataReader reader = Sample.Open();
            IBDASpecData spectrum = reader.GetSpectrum(2, null, null);
            reader.Deisotope(spectrum, new MsdrChargeStateAssignmentFilter());
            // The default filter merges 500 and 500.50168, half of 1.00336 apart and so charge
            // two, into one peak. The 700 cluster, spaced a fifth of 1.00336 apart, stays split
            // under the charge limit.
            Assert.Equal(new[] { 300, 500, 700, 700.20067, 700.40134 }, spectrum.XArray);
            Assert.Equal(new float[] { 500, 1800, 300, 200, 100 }, spectrum.YArray);
            IMsdrChargeStateAssignmentFilter peptideLike = new MsdrChargeStateAssignmentFilter();
            peptideLike.RequirePeptideLikeAbundanceProfile = true;
            ((BDASpecData)spectrum).SetData(new[] { 500, 500.50168 }, new float[] { 600, 1000 });
            // The 600-then-1000 pair fails the peptide-like profile check and is left as is; the
            // default filter then merges it, summing the heights to 1600.
            reader.Deisotope(spectrum, peptideLike);
            Assert.Equal(new[] { 500, 500.50168 }, spectrum.XArray);
            reader.Deisotope(spectrum, new MsdrChargeStateAssignmentFilter());
            Assert.Equal(new float[] { 1600 }, spectrum.YArray);
        }

        [Fact]
        public void DeisotopeWithoutAChargeLimitFindsHigherCharges()
        {
            IMsdrDataReader reader = Sample.Open();
            IBDASpecData spectrum = reader.GetSpectrum(2, null, null);
            IMsdrChargeStateAssignmentFilter csaFilter = new MsdrChargeStateAssignmentFilter();
            csaFilter.LimitMaxChargeState = false;
            reader.Deisotope(spectrum, csaFilter);
            // Without the charge limit the 700 cluster also collapses, with 300, 200 and 100
            // summing to 600.
            Assert.Equal(new double[] { 300, 500, 700 }, spectrum.XArray);
            Assert.Equal(new float[] { 500, 1800, 600 }, spectrum.YArray);
        }

        [Fact]
        public void DeisotopeRejectsBadInputAndLeavesAnEmptySpectrum()
        {
            IMsdrDataReader reader = Sample.Open();
            IMsdrChargeStateAssignmentFilter csaFilter = new MsdrChargeStateAssignmentFilter();
            Assert.Throws<ArgumentNullException>(() => reader.Deisotope(null, csaFilter));
            Assert.Throws<ArgumentNullException>(() => reader.Deisotope(reader.GetSpectrum(2, null, null), null));
            // The unfiltered row 0 read is rejected, while a Peak-storage read of row 0 is
            // accepted and stays empty.
            Assert.Throws<ArgumentException>(() => reader.Deisotope(reader.GetSpectrum(0, null, null), csaFilter));
            IBDASpecData empty = reader.GetSpectrum(0, null, null, DesiredMSStorageType.Peak);
            reader.Deisotope(empty, csaFilter);
            Assert.Empty(empty.XArray);
        }
    }
}
