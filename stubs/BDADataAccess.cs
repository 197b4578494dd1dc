// Stand-in for the base data access layer that MassSpecDataReader builds on. It reads a data
// folder (<name>.d) that holds one XML file, data.xml, in the format that README documents.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class BDADataAccess : IBDADataAccess, IBDAFileInformation
    {
        private string m_FileName;
        private XElement m_Root = new XElement("data");
        private List<Scan> m_Scans = new List<Scan>();

        /// <summary>
        /// This stub only stores the directory and never reads it, while the real library uses the
        /// schema directory when it reads a data file's XML metadata.
        /// </summary>
        public string SchemaDefaultDirectory { get; set; }

        /// <summary>
        /// Null while no file is open.
        /// </summary>
        public IBDAFileInformation FileInformation
        {
            get { return m_FileName == null ? null : this; }
        }

        public IBDAMSScanFileInformation MSScanFileInformation
        {
            get { return new ScanFileInformation(m_Scans); }
        }

        /// <summary>
        /// Returns false, keeping what was open, when the folder holds no readable data.xml.
        /// </summary>
        public bool OpenDataFile(string fileName)
        {
            try
            {
                // This stub reads a single data.xml. The real library reads the acquisition files
                // inside a MassHunter data folder.
                XElement root = XElement.Load(Path.Combine(fileName, "data.xml"));
                WtcCalibration calibration = new WtcCalibration(new WtcCalStepTraditional { A = (double)root.Attribute("calA"), To = (double)root.Attribute("calTo") });
                m_Scans = root.Elements("scan").Select(e => new Scan(e, calibration)).ToList();
                m_Root = root;
                m_FileName = fileName;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void CloseDataFile()
        {
            m_FileName = null;
            m_Root = new XElement("data");
            m_Scans = new List<Scan>();
        }

        public bool RefreshDataFile(out bool isNewDataPresent)
        {
            int scanCount = m_Scans.Count;
            bool refreshed = m_FileName != null && OpenDataFile(m_FileName);
            isNewDataPresent = refreshed && m_Scans.Count > scanCount;
            return refreshed;
        }

        /// <summary>
        /// Describes the scans nearest to the retention time.
        /// </summary>
        public IBDAMSScanFileInformation GetMSScanInformation(double retentionTime)
        {
            double nearest = m_Scans.Min(s => Math.Abs(s.ScanTime - retentionTime));
            return new ScanFileInformation(m_Scans.Where(s => Math.Abs(s.ScanTime - retentionTime) == nearest));
        }

        /// <summary>
        /// The data file holds non-MS devices only, so each type gets all of them.
        /// </summary>
        public DataTable GetDeviceTable(StoredDataType type)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("OrdinalNumber", typeof(int));
            table.Columns.Add("Type", typeof(DeviceType));
            foreach (XElement device in m_Root.Elements("device"))
            {
                table.Rows.Add((string)device.Attribute("name"), (int)device.Attribute("ordinal"), Parse<DeviceType>(device, "type"));
            }
            return table;
        }

        /// <summary>
        /// The signals stored under the type by the device whose name and ordinal number make up
        /// deviceKey.
        /// </summary>
        public DataTable GetSignalTable(string deviceKey, StoredDataType type)
        {
            DataTable table = new DataTable();
            table.Columns.Add("SignalName", typeof(string));
            foreach (XElement device in m_Root.Elements("device"))
            {
                if ((string)device.Attribute("name") + (string)device.Attribute("ordinal") == deviceKey)
                {
                    foreach (XElement signal in device.Elements("signal").Where(s => Parse<StoredDataType>(s, "dataType") == type))
                    {
                        table.Rows.Add((string)signal.Attribute("name"));
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// One chromatogram: of the MS scans that pass the filter, or of a non-MS device's
        /// signal or UV spectra; none when the device or signal is not found.
        /// </summary>
        public IBDAChromData[] GetChromatogram(IBDAChromFilter filter)
        {
            List<double> x = new List<double>();
            List<float> y = new List<float>();
            switch (filter.ChromatogramType)
            {
                case ChromType.Signal:
                    XElement signal = DeviceElements(filter.DeviceName, filter.OrdinalNumber, "signal").FirstOrDefault(s => (string)s.Attribute("name") == filter.SignalName);
                    if (signal == null)
                    {
                        return new IBDAChromData[0];
                    }
                    x.AddRange(Numbers(signal, "x"));
                    y.AddRange(Floats(signal, "y"));
                    break;
                case ChromType.TotalSignal:
                case ChromType.ExtractedWavelength:
                    List<XElement> spectra = DeviceElements(filter.DeviceName, filter.OrdinalNumber, "uv").ToList();
                    if (spectra.Count == 0)
                    {
                        return new IBDAChromData[0];
                    }
                    foreach (XElement spectrum in spectra)
                    {
                        double[] wavelengths = Numbers(spectrum, "x");
                        float[] absorbances = Floats(spectrum, "y");
                        x.Add((double)spectrum.Attribute("rt"));
                        if (filter.ChromatogramType == ChromType.TotalSignal)
                        {
                            y.Add(absorbances.Sum());
                        }
                        else
                        {
                            double reference = filter.UseReference && filter.ReferenceWavelength != null ? Mean(wavelengths, absorbances, filter.ReferenceWavelength) : 0;
                            y.Add((float)(Mean(wavelengths, absorbances, filter.SignalWavelength) - reference));
                        }
                    }
                    break;
                default:
                    IRange[] ranges = filter.ScanRange == null ? null : new IRange[] { filter.ScanRange };
                    foreach (Scan scan in InRanges(PassingScans(filter.MSScanTypeFilter, filter.IonPolarityFilter, filter.IonizationMode), s => s.ScanTime, ranges))
                    {
                        x.Add(scan.ScanTime);
                        if (filter.ChromatogramType == ChromType.Total_Ion_Current)
                        {
                            y.Add((float)scan.TIC);
                        }
                        else if (filter.ChromatogramType == ChromType.Base_Peak)
                        {
                            y.Add((float)scan.BasePeakAbundance);
                        }
                        else
                        {
                            BDASpecData data = scan.Spectrum(scan.PeakX.Length > 0, true);
                            y.Add(Enumerable.Range(0, data.XArray.Length).Where(i => filter.MzOfInterest.Any(r => InRange(data.XArray[i], r))).Sum(i => data.YArray[i]));
                        }
                    }
                    break;
            }
            return new IBDAChromData[] { new BDAChromData(x.ToArray(), y.ToArray()) };
        }

        public IBDASpecData ReadSpectrum(int rowNumber, bool convertToMassUnits)
        {
            return ReadSpectrum(rowNumber, convertToMassUnits, DesiredMSStorageType.PeakElseProfile);
        }

        public IBDASpecData ReadSpectrum(int rowNumber, bool convertToMassUnits, DesiredMSStorageType storageType)
        {
            Scan scan = m_Scans[rowNumber];
            return scan.Spectrum(UsePeaks(storageType, new[] { scan }), convertToMassUnits);
        }

        /// <summary>
        /// The MS scans or the device's UV spectra that pass the filter, added together into one
        /// spectrum; none when nothing passes.
        /// </summary>
        public IBDASpecData[] ReadSpectrum(IBDASpecFilter filter)
        {
            List<BDASpecData> parts = new List<BDASpecData>();
            if (filter.SpectrumType == SpecType.UVSpectrum)
            {
                foreach (XElement spectrum in InRanges(DeviceElements(filter.DeviceName, filter.OrdinalNumber, "uv").ToList(), s => (double)s.Attribute("rt"), filter.ScanRange))
                {
                    BDASpecData part = new BDASpecData { SpectrumType = SpecType.UVSpectrum };
                    part.SetData(Numbers(spectrum, "x"), Floats(spectrum, "y"));
                    parts.Add(part);
                }
            }
            else
            {
                List<Scan> scans = InRanges(PassingScans(filter.MSScanTypeFilter, filter.IonPolarityFilter, filter.IonizationMode), s => s.ScanTime, filter.ScanRange);
                bool peaks = UsePeaks(filter.DesiredMSStorageType, scans);
                parts.AddRange(scans.Select(s => s.Spectrum(peaks, filter.MassUnits)));
            }
            if (parts.Count == 0)
            {
                return new IBDASpecData[0];
            }
            SortedDictionary<double, float> sum = new SortedDictionary<double, float>();
            foreach (BDASpecData part in parts)
            {
                for (int i = 0; i < part.XArray.Length; i++)
                {
                    sum.TryGetValue(part.XArray[i], out float abundance);
                    sum[part.XArray[i]] = abundance + part.YArray[i];
                }
            }
            parts[0].SetData(sum.Keys.ToArray(), sum.Values.ToArray());
            return new IBDASpecData[] { parts[0] };
        }

        public IBdaMsScanRecInfo GetScanRecord(int rowNumber)
        {
            return m_Scans[rowNumber];
        }

        public IBDASampleData[] GetSampleCollection(SampleCategory category)
        {
            return m_Root.Elements("sample")
                .Where(s => Parse<SampleCategory>(s, "category") == category)
                .Select(s => new BDASampleData { Name = (string)s.Attribute("name"), Value = (string)s.Attribute("value") })
                .ToArray();
        }

        public string[] GetActualNames()
        {
            return m_Root.Elements("actual").Select(a => (string)a.Attribute("name")).ToArray();
        }

        public void GetActualValue(string actualName, out double[] times, out double[] values)
        {
            XElement actual = m_Root.Elements("actual").First(a => (string)a.Attribute("name") == actualName);
            times = Numbers(actual, "x");
            values = Numbers(actual, "y");
        }

        private List<Scan> PassingScans(MSScanType scanType, IonPolarity polarity, IonizationMode ionMode)
        {
            return m_Scans.Where(s => (scanType == MSScanType.Undefined || (scanType & s.MsScanType) != 0)
                && (polarity == IonPolarity.Undefined || polarity == s.IonPolarity)
                && (ionMode == IonizationMode.Undefined || ionMode == s.IonizationMode)).ToList();
        }

        private IEnumerable<XElement> DeviceElements(string deviceName, int ordinalNumber, string elementName)
        {
            return m_Root.Elements("device")
                .Where(d => (string)d.Attribute("name") == deviceName && (int)d.Attribute("ordinal") == ordinalNumber)
                .Elements(elementName);
        }

        /// <summary>
        /// Peaks when they are asked for, or preferred and every scan has them; else profiles.
        /// </summary>
        private static bool UsePeaks(DesiredMSStorageType storageType, IEnumerable<Scan> scans)
        {
            return storageType == DesiredMSStorageType.Peak
                || (storageType == DesiredMSStorageType.PeakElseProfile && scans.All(s => s.PeakX.Length > 0));
        }

        /// <summary>
        /// The items whose time lies in any of the ranges, all of them when ranges is null; a
        /// zero-width range takes the one item nearest its time.
        /// </summary>
        private static List<T> InRanges<T>(List<T> items, Func<T, double> time, IRange[] ranges)
        {
            if (ranges == null)
            {
                return items;
            }
            List<T> selected = new List<T>();
            foreach (MinMaxRange range in ranges)
            {
                if (range.Min == range.Max)
                {
                    selected.AddRange(items.OrderBy(i => Math.Abs(time(i) - range.Min)).Take(1));
                }
                else
                {
                    selected.AddRange(items.Where(i => InRange(time(i), range)));
                }
            }
            return selected.Distinct().ToList();
        }

        private static bool InRange(double value, IRange range)
        {
            MinMaxRange minMax = (MinMaxRange)range;
            return value >= minMax.Min && value <= minMax.Max;
        }

        private static double Mean(double[] x, float[] y, IRange range)
        {
            return Enumerable.Range(0, x.Length).Where(i => InRange(x[i], range)).Average(i => y[i]);
        }

        private static T Parse<T>(XElement element, string name) where T : struct
        {
            string text = (string)element.Attribute(name);
            return text == null ? default(T) : Enum.Parse<T>(text);
        }

        private static double[] Numbers(XElement element, string name)
        {
            string text = (string)element?.Attribute(name) ?? "";
            return Array.ConvertAll(text.Split(' ', StringSplitOptions.RemoveEmptyEntries), s => double.Parse(s, CultureInfo.InvariantCulture));
        }

        private static float[] Floats(XElement element, string name)
        {
            return Array.ConvertAll(Numbers(element, name), v => (float)v);
        }

        private class ScanFileInformation : IBDAMSScanFileInformation
        {
            public ScanFileInformation(IEnumerable<Scan> scans)
            {
                foreach (Scan scan in scans)
                {
                    TotalScansPresent++;
                    ScanTypes |= scan.MsScanType;
                }
            }

            public int TotalScansPresent { get; }
            public MSScanType ScanTypes { get; }
        }

        /// <summary>
        /// One MS scan element: its record, and its profile (x as flight times) and peaks (x as
        /// m/z), each empty when the scan lacks it.
        /// </summary>
        private class Scan : IBdaMsScanRecInfo
        {
            private XElement m_Element;
            private WtcCalibration m_Calibration;

            public Scan(XElement element, WtcCalibration calibration)
            {
                m_Element = element;
                m_Calibration = calibration;
                ProfileX = Numbers(element.Element("profile"), "x");
                ProfileY = Floats(element.Element("profile"), "y");
                PeakX = Numbers(element.Element("peaks"), "x");
                PeakY = Floats(element.Element("peaks"), "y");
                BDASpecData data = Spectrum(PeakX.Length > 0, true);
                int top = Array.IndexOf(data.YArray, data.YArray.Max());
                TIC = data.YArray.Sum();
                BasePeakMz = data.XArray[top];
                BasePeakAbundance = data.YArray[top];
            }

            public double[] ProfileX { get; }
            public float[] ProfileY { get; }
            public double[] PeakX { get; }
            public float[] PeakY { get; }
            public double TIC { get; }
            public double BasePeakMz { get; }
            public double BasePeakAbundance { get; }
            public int ScanId { get { return (int)m_Element.Attribute("id"); } }
            public double ScanTime { get { return (double)m_Element.Attribute("rt"); } }
            public int TimeSegmentId { get { return (int?)m_Element.Attribute("segment") ?? 0; } }
            public MSLevel MsLevel { get { return Parse<MSLevel>(m_Element, "level"); } }
            public MSScanType MsScanType { get { return Parse<MSScanType>(m_Element, "type"); } }
            public IonizationMode IonizationMode { get { return Parse<IonizationMode>(m_Element, "ionization"); } }
            public IonPolarity IonPolarity { get { return Parse<IonPolarity>(m_Element, "polarity"); } }
            public double MzOfInterest { get { return (double?)m_Element.Attribute("mzOfInterest") ?? 0; } }
            public double Fragmentor { get { return (double?)m_Element.Attribute("fragmentor") ?? 0; } }
            public double CollisionEnergy { get { return (double?)m_Element.Attribute("collisionEnergy") ?? 0; } }
            public bool FragmentorIsDynamic { get { return (bool?)m_Element.Attribute("fragmentorIsDynamic") ?? false; } }
            public bool CollisionEnergyIsDynamic { get { return (bool?)m_Element.Attribute("collisionEnergyIsDynamic") ?? false; } }
            public float CompensationField { get { return (float?)m_Element.Attribute("compensationField") ?? 0; } }
            public float DispersionField { get { return (float?)m_Element.Attribute("dispersionField") ?? 0; } }

            public BDASpecData Spectrum(bool peaks, bool massUnits)
            {
                XElement root = m_Element.Parent;
                BDASpecData spectrum = new BDASpecData
                {
                    SpectrumType = SpecType.TOFSpectrum,
                    MSLevelInfo = MsLevel,
                    SamplingPeriod = (double?)root.Attribute("samplingPeriod") ?? 0,
                    AbundanceLimit = (double?)root.Attribute("abundanceLimit") ?? 0,
                    Calibration = m_Calibration,
                    StorageMode = peaks ? MSStorageMode.PeakDetectedData : MSStorageMode.ProfileSpectrum,
                    IsDataInMassUnits = peaks
                };
                spectrum.SetData(peaks ? PeakX : ProfileX, peaks ? PeakY : ProfileY);
                if (massUnits)
                {
                    spectrum.ConvertDataToMassUnits();
                }
                return spectrum;
            }
        }
    }
}
