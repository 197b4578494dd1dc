using System;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace MassSpecDataReaderTests
{
    /// <summary>
    /// The sample data folder of stubs/, copied beside the tests.
    /// </summary>
    internal static class Sample
    {
        internal static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Sample.d");

        internal static MassSpecDataReader Open()
        {
            MassSpecDataReader reader = new MassSpecDataReader();
            Assert.True(((IMsdrDataReader)reader).OpenDataFile(Folder));
            return reader;
        }
    }
}
