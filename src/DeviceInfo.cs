/*
 * Holds a device's name, ordinal number and type behind setters that reject an empty name and a
 * non-positive ordinal; MassSpecDataReader fills one per row of the non-MS device table.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Class containing device information
    /// </summary>
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class DeviceInfo : IDeviceInfo
    {
        /// <summary>
        /// Supplies the fixed COM class identity used by the Guid attribute.
        /// </summary>
        internal const string ClassId = "9CBFF297-41E1-4db2-900C-2225C1579213";
        private string m_DeviceName;
        /// <summary>
        /// Stays 0 until set, so a fresh instance holds a value the setter itself would reject.
        /// </summary>
        private int m_OrdinalNumber;
        private DeviceType m_DevType;


        /// <summary>
        /// The name of the device
        /// </summary>
        public string DeviceName
        {
            get
            {
                return m_DeviceName;
            }
            set
            {
                // Only the exact empty string is refused; a null name passes and is stored.
                if (value == string.Empty)
                {
                    throw new ArgumentException("Device name cannot be empty");
                }
                m_DeviceName = value;
            }
        }
        /// <summary>
        /// Ordinal number of the device
        /// </summary>
        public int OrdinalNumber
        {
            get
            {
                return m_OrdinalNumber;
            }
            set
            {
                // Zero and negative values throw, so 1 is the smallest accepted ordinal.
                if (value <= 0)
                {
                    throw new ArgumentException("Ordinal number must be positive");
                }
                m_OrdinalNumber = value;
            }
        }

        /// <summary>
        /// The specified enumerated device type
        /// </summary>
        public DeviceType DeviceType
        {
            get
            {
                return m_DevType;
            }
            set
            {
                m_DevType = value;
            }
        }
    }
}
