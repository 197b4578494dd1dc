// Stand-in for the enumerations of the base data access layer that MassSpecDataReader builds
// on: the values that the library names, and those that the sample data folder uses.
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Undefined means no filtering; a file's scan types are or-ed together.
    /// </summary>
    [Flags]
    public enum MSScanType
    {
        Undefined = 0,
        Scan = 1,
        ProductIon = 2
    }

    public enum IonPolarity
    {
        Undefined,
        Positive,
        Negative
    }

    public enum IonizationMode
    {
        Undefined,
        Esi,
        Apci
    }

    public enum MSLevel
    {
        MS,
        MSMS
    }

    public enum MSStorageMode
    {
        ProfileSpectrum,
        PeakDetectedData
    }

    public enum DesiredMSStorageType
    {
        PeakElseProfile,
        Profile,
        Peak
    }

    public enum SpecType
    {
        MassSpectrum,
        TOFSpectrum,
        UVSpectrum
    }

    public enum ChromType
    {
        Total_Ion_Current,
        Base_Peak,
        ExtractedIon,
        Signal,
        TotalSignal,
        ExtractedWavelength
    }

    public enum StoredDataType
    {
        NonMS,
        Chromatograms,
        InstrumentCurves
    }

    public enum DeviceType
    {
        DiodeArrayDetector,
        TCC,
        CollisionCell,
        UnknownNonMS,
        UnkownMS,
        observer
    }

    public enum SampleCategory
    {
        SampleCategoryMSAcquisition,
        SampleCategoryUserDefined
    }
}
