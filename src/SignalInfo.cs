using System;
using System.Runtime.InteropServices;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Object that contains information about a signal belonging to a device
    /// </summary>
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class SignalInfo : ISignalInfo
    {
        internal const string ClassId = "886D102E-99D6-4641-AF84-5E41F9C98DDA";
        /// <summary>
        /// Information about the device this signal belongs to
        /// </summary>
        IDeviceInfo m_DevInfo;
        /// <summary>
        /// The name of this particular signal
        /// </summary>
        string m_SignalName;
        /// <summary>
        /// Information about the device this signal belongs to
        /// </summary>
        public IDeviceInfo DeviceInformation
        {
            get
            {
                return m_DevInfo;
            }
            set
            {
                // A null value throws NullReferenceException here instead of ArgumentException. A
                // device with a null name passes this check.
                if (value.DeviceName == string.Empty || value.OrdinalNumber <= 0)
                {
                    throw new ArgumentException("Device name cannot be empty and Ordinal number must be positive");
                }
                m_DevInfo = value;
            }
        }
        /// <summary>
        /// The name of this particular signal
        /// </summary>
        public string SignalName
        {
            get
            {
                return m_SignalName;
            }
            set
            {
                // As in DeviceInfo, a null signal name is accepted and only the empty string is
                // rejected.
                if (value == string.Empty)
                {
                    throw new ArgumentException("Signal name cannot be empty");
                }
                m_SignalName = value;
            }
        }
    }
}
