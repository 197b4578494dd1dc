// Stand-in for the charge state assignment wrapper that ChargeStateAssignment calls. It groups
// peaks into isotope clusters by their m/z spacing alone. A maximum charge of 0 means no limit:
// this stand-in then tries charges up to NoLimitChargeCap, 10.
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry
{
    public enum IsotopeModel
    {
        Averagine,
        classic
    }

    public class ChargeStateAssignmentWrapper
    {
        private const double IsotopeSpacing = 1.00335;
        private const int NoLimitChargeCap = 10;
        private IsotopeModel m_Model;
        private int m_MinimumCharge;
        private int m_MaximumCharge;
        private double m_AbsoluteTolerance;
        private double m_RelativeTolerance;

        public void SetParameters(IsotopeModel model, short minimumCharge, short maximumCharge, bool dummyPass, double absoluteTolerance, double relativeTolerance)
        {
            m_Model = model;
            m_MinimumCharge = minimumCharge;
            m_MaximumCharge = maximumCharge > 0 ? maximumCharge : NoLimitChargeCap;
            m_AbsoluteTolerance = absoluteTolerance;
            m_RelativeTolerance = relativeTolerance;
        }

        /// <summary>
        /// Starting from each peak in no cluster yet, tries the highest charge first and follows
        /// the peaks 1.00335 / z apart in m/z; a cluster of two or more gets the next id, from 1,
        /// and its charge. With the Averagine model, a peptide-like profile, each member must be
        /// less abundant than the one before it. Returns the number of peaks processed.
        /// </summary>
        public int AssignChargeStates(int[] index, double[] mz, double[] abundance, int[] charge, int[] assignedId)
        {
            int nextId = 1;
            for (int i = 0; i < mz.Length; i++)
            {
                for (int z = m_MaximumCharge; z >= m_MinimumCharge && assignedId[i] == 0; z--)
                {
                    List<int> members = new List<int> { i };
                    for (int j = i + 1; j < mz.Length; j++)
                    {
                        int previous = members[members.Count - 1];
                        double expected = mz[previous] + IsotopeSpacing / z;
                        if (assignedId[j] == 0
                            && Math.Abs(mz[j] - expected) <= m_AbsoluteTolerance + m_RelativeTolerance * expected
                            && (m_Model != IsotopeModel.Averagine || abundance[j] < abundance[previous]))
                        {
                            members.Add(j);
                        }
                    }
                    if (members.Count > 1)
                    {
                        foreach (int member in members)
                        {
                            assignedId[member] = nextId;
                            charge[member] = z;
                        }
                        nextId++;
                    }
                }
            }
            return mz.Length;
        }
    }
}
