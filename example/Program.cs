using System;
using System.Linq;
using Agilent.MassSpectrometry.DataAnalysis;

// Opens the data folder given as the first argument and prints its scan count, its TIC and the
// peak detected spectrum at the TIC's highest point.
IMsdrDataReader reader = new MassSpecDataReader();
if (args.Length != 1 || !reader.OpenDataFile(args[0]))
{
    Console.Error.WriteLine("usage: Example <data folder>.d, a folder that holds valid data");
    return 1;
}
Console.WriteLine("Scans: " + reader.MSScanFileInformation.TotalScansPresent);

IBDAChromData tic = reader.GetTIC();
Console.WriteLine("TIC (retention time, abundance):");
for (int i = 0; i < tic.XArray.Length; i++)
{
    Console.WriteLine($"  {tic.XArray[i]:0.###}  {tic.YArray[i]}");
}

double top = tic.XArray[Array.IndexOf(tic.YArray, tic.YArray.Max())];
IBDASpecData spectrum = reader.GetSpectrum(top, MSScanType.Undefined, IonPolarity.Undefined, IonizationMode.Undefined, new MsdrPeakFilter());
Console.WriteLine($"Peak detected spectrum at {top:0.###} min (m/z, abundance):");
for (int i = 0; i < spectrum.XArray.Length; i++)
{
    Console.WriteLine($"  {spectrum.XArray[i]:0.####}  {spectrum.YArray[i]}");
}
reader.CloseDataFile();
return 0;
