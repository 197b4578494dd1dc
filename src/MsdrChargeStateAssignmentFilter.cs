/*
 * Carries charge-state assignment settings with defaults, which ChargeStateAssignment.Deisotope
 * reads through the interface when it configures its wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class MsdrChargeStateAssignmentFilter : IMsdrChargeStateAssignmentFilter
    {
        internal const string ClassId = "704937A0-0509-4df6-A36A-3DD0BFBE1A4B";

        /// <summary>
        /// This field backs RequirePeptideLikeAbundanceProfile, and when it is true the peptide-like
        /// Averagine isotope model is used instead of the classic one.
        /// </summary>
        private bool _restrictToC13 = false;
        /// <summary>
        /// Passed to the wrapper unchanged as the absolute tolerance.
        /// </summary>
        private double _absoluteTolerance = 0.0025;
        /// <summary>
        /// Read as a per-million figure: Deisotope divides it by one million, so 7 becomes
        /// 0.000007.
        /// </summary>
        private double _relativeTolerance = 7.0000000;
        /// <summary>
        /// While true, _maxChargeState is sent as the upper charge limit; when false, Deisotope
        /// sends 0 instead.
        /// </summary>
        private bool _limitMaxChargeState = true;
        /// <summary>
        /// Paired in Deisotope with a fixed minimum charge of 1.
        /// </summary>
        private int _maxChargeState = 4;

        public MsdrChargeStateAssignmentFilter()
        {
        }

        /// <summary>
        /// These are explicit interface implementations, reachable only through an
        /// IMsdrChargeStateAssignmentFilter reference, and their setters store any value unchecked.
        /// </summary>
        double IMsdrChargeStateAssignmentFilter.AbsoluteTolerance
        {
            set { _absoluteTolerance = value; }
            get { return _absoluteTolerance; }
        }

        bool IMsdrChargeStateAssignmentFilter.LimitMaxChargeState
        {
            set { _limitMaxChargeState = value; }
            get { return _limitMaxChargeState; }
        }

        int IMsdrChargeStateAssignmentFilter.MaximumChargeState
        {
            set { _maxChargeState = value; }
            get { return _maxChargeState; }
        }

        double IMsdrChargeStateAssignmentFilter.RelativeTolerance
        {
            set { _relativeTolerance = value; }
            get { return _relativeTolerance; }
        }

        bool IMsdrChargeStateAssignmentFilter.RequirePeptideLikeAbundanceProfile
        {
            set { _restrictToC13 = value; }
            get { return _restrictToC13; }
        }
    }
}
