//
// This file contains the definition of the MSScanRecord, which is the container that holds
// the results of the query for MS Scan Information
//

using System;
using System.Runtime.InteropServices;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The class identifier comes from the ClassId constant. ClassInterfaceType.None stops COM from
    /// generating a class interface, so COM clients reach a record only through IMSScanRecord.
    /// </summary>
    [Guid(MSScanRecord.ClassId)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class MSScanRecord : IMSScanRecord
    {
        /// <summary>
        /// A const, because attribute arguments such as the Guid above must be compile-time
        /// constants.
        /// </summary>
        internal const string ClassId = "6DE53DC8-E039-4b61-82F1-96F6848793C7";

        private int m_ScanID; // this can be derived on that fly by the scan collection object
        private double m_RetentionTime;
        private MSLevel m_MSLevel;
        private MSScanType m_MSScanType;
        private double m_Tic;
        private double m_BasePeakMZ;
        private double m_BasePeakIntensity;
        private IonizationMode m_IonizationMode; // singular for file
        private IonPolarity m_IonPolarity; // singular for file
        private double m_MZOfInterest;
        private double m_FragmentorVoltage;
        private double m_CollisionEnergy;
        private bool m_isFragmentorVoltageDynamic;
        private bool m_isCollisionEnergyDynamic;
        private float m_compensationField;
        private float m_dispersionField;
        private int m_TimeSegment;
        /// <summary>
        /// Leaves every field at its default of zero, false or the zero enum value, so the record
        /// reports those through the interface; COM can create the class only through a public
        /// parameterless constructor like this one.
        /// </summary>
        public MSScanRecord()
        {
        }
        //
        //  constructor for use by dal utilities.
        //
        internal MSScanRecord(IBdaMsScanRecInfo scanInfo)
        {
            // A null scanInfo produces the same all-default record as the public constructor
            // rather than throwing a NullReferenceException.
            if ( scanInfo != null )
            {
                // The fields are written only here, so this class never changes a record after
                // construction. Several source names differ from the record's: ScanTime becomes
                // RetentionTime, TimeSegmentId becomes TimeSegment and BasePeakAbundance becomes
                // BasePeakIntensity.
                m_ScanID = scanInfo.ScanId;
                m_RetentionTime = scanInfo.ScanTime;
                m_TimeSegment = scanInfo.TimeSegmentId;
                m_MSLevel = scanInfo.MsLevel;
                m_MSScanType = scanInfo.MsScanType;
                m_Tic = scanInfo.TIC;
                m_BasePeakMZ = scanInfo.BasePeakMz;
                m_BasePeakIntensity = scanInfo.BasePeakAbundance;
                m_IonizationMode = scanInfo.IonizationMode;
                m_IonPolarity = scanInfo.IonPolarity;
                m_MZOfInterest = scanInfo.MzOfInterest;
                // The fragmentor and collision-energy values are copied alongside their dynamic
                // flags, which callers read through IsFragmentorVoltageDynamic and
                // IsCollisionEnergyDynamic.
                m_FragmentorVoltage = scanInfo.Fragmentor;   // in case fragmentor/ce is scalar
                m_CollisionEnergy = scanInfo.CollisionEnergy; // in case fragmentor/ce is scalar
                m_isFragmentorVoltageDynamic = scanInfo.FragmentorIsDynamic;   // in case fragmentor/ce is scalar
                m_isCollisionEnergyDynamic = scanInfo.CollisionEnergyIsDynamic; // in case fragmentor/ce is scalar
                m_compensationField = scanInfo.CompensationField;
                m_dispersionField = scanInfo.DispersionField;

            }
        }

        #region IMSScanRecord Members

        /// <summary>
        /// Every member is an explicit interface implementation, so it is reachable only through an
        /// IMSScanRecord reference: rec.ScanID does not compile on an MSScanRecord variable, while
        /// ((IMSScanRecord)rec).ScanID does.
        /// </summary>
        int IMSScanRecord.ScanID
        {
            get { return m_ScanID; }
        }

        double IMSScanRecord.RetentionTime
        {
            get { return m_RetentionTime; }
        }

        MSLevel IMSScanRecord.MSLevel
        {
            get { return m_MSLevel; }
        }

        MSScanType IMSScanRecord.MSScanType
        {
            get { return m_MSScanType; }
        }

        double IMSScanRecord.Tic
        {
            get { return m_Tic; }
        }

        double IMSScanRecord.BasePeakMZ
        {
            get { return m_BasePeakMZ; }
        }

        double IMSScanRecord.BasePeakIntensity
        {
            get { return m_BasePeakIntensity; }
        }

        IonizationMode IMSScanRecord.IonizationMode
        {
            get { return m_IonizationMode; }
        }

        IonPolarity IMSScanRecord.IonPolarity
        {
            get { return m_IonPolarity; }
        }

        double IMSScanRecord.MZOfInterest
        {
            get { return m_MZOfInterest; }
        }

        int IMSScanRecord.TimeSegment
        {
            get { return m_TimeSegment; }
        }

        double IMSScanRecord.FragmentorVoltage
        {
            get { return m_FragmentorVoltage; }
        }

        double IMSScanRecord.CollisionEnergy
        {
            get { return m_CollisionEnergy; }
        }

        bool IMSScanRecord.IsFragmentorVoltageDynamic
        {
            get { return m_isFragmentorVoltageDynamic; }
        }

        bool IMSScanRecord.IsCollisionEnergyDynamic
        {
            get { return m_isCollisionEnergyDynamic; }
        }

        /// <summary>
        /// The compensation and dispersion fields stay float as stored, while the other
        /// measurements are double.
        /// </summary>
        float IMSScanRecord.CompensationField
        {
            get { return m_compensationField; }
        }

        float IMSScanRecord.DispersionField
        {
            get { return m_dispersionField; }
        }

        #endregion
    }
}
