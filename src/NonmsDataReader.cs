/*
 * Declares the COM dual interfaces for reading data from devices other than the mass spectrometer.
 * The reader lists devices as IDeviceInfo, lists each device's signals of a stored type as
 * ISignalInfo, and fetches chromatograms or spectra for them. Each ISignalInfo carries its owning
 * device, so GetSignal needs only the signal object while the other queries take the device
 * directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    #region INonmsdrData
    [Guid("A4D3C36A-D665-4a86-AB33-1F3228CDCFBD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface INonmsDataReader
    {
        IDeviceInfo[] GetNonmsDevices();
        ISignalInfo[] GetSignalInfo( IDeviceInfo dev, StoredDataType type );
        IBDAChromData GetSignal( ISignalInfo sig );
        IBDAChromData GetTWC( IDeviceInfo dev );
        IBDAChromData GetEWC( IDeviceInfo dev, IRange signal, IRange reference );
        IBDASpecData[] GetUVSpectrum( IDeviceInfo dev, IRange scanRange );
    }
    #endregion
    #region NonmsdrSignalInfo
    [Guid("0CCE0B75-9CF9-4d6f-9D67-B35CCD7986AC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IDeviceInfo
    {
        string DeviceName { get; set; }
        int OrdinalNumber { get; set; }
        DeviceType DeviceType { get; set; }
    }
    [Guid("6C227A08-DA76-4818-8711-0205ABB14875")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ISignalInfo
    {
        IDeviceInfo DeviceInformation { get; set; }
        string SignalName { get; set; }
    }
    #endregion
}
