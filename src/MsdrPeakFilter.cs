using System;
using System.Runtime.InteropServices;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class MsdrPeakFilter : IMsdrPeakFilter
    {
        internal const string ClassId = "F0F5C3F5-33BA-4a38-BADA-C1AD79949268";
        /// <summary>
        /// The threshold values are passed straight into the peak filter parameters without range
        /// checks.
        /// </summary>
        private double m_relativeThreshold;
        private double m_absoluteThreshold;
        /// <summary>
        /// Zero or a negative value means there is no limit on the number of peaks kept, because
        /// only positive values become a maximum peak count.
        /// </summary>
        private int m_maxNumPeaks;

        public MsdrPeakFilter()
        {
            // Default values.  Assignment to avoid nan value but doesn't really matter about the values since they are a set of default values.
            m_relativeThreshold = 0.0;
            m_absoluteThreshold = 0.0;
            m_maxNumPeaks = 0;
        }


        /// <summary>
        /// Sets peak filter to keep peaks above fraction of the largest peak.
        /// </summary>
        double IMsdrPeakFilter.RelativeThreshold
        {
            get
            { return m_relativeThreshold; }
            set
            { m_relativeThreshold = value; }
        }

        /// <summary>
        /// Sets peak filter to keep peaks above threshold.
        /// </summary>
        double IMsdrPeakFilter.AbsoluteThreshold
        {
            get
            { return m_absoluteThreshold; }
            set
            { m_absoluteThreshold = value; }
        }
        /// <summary>
        /// Sets peak filter to keep at most the largest nPeaksToKeep peaks.
        /// </summary>
        int IMsdrPeakFilter.MaxNumPeaks
        {
            get
            { return m_maxNumPeaks; }
            set
            { m_maxNumPeaks = value; }
        }

    }
}
