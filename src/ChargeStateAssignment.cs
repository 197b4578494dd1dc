/*
 * Merges isotope-cluster peaks of a peak-detected spectrum into single points, in place. Deisotope
 * turns the filter into wrapper settings and copies the spectrum into parallel arrays. The wrapper
 * then fills charge and assignedID. The method keeps one point per assigned ID plus every
 * unassigned point, and writes the reduced arrays back into the same spectrum object.
 */
using System;
using System.Collections;
using System.Linq;
using Agilent.MassSpectrometry;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    internal class ChargeStateAssignment
    {
        public ChargeStateAssignment()
        {
        }

        public void Deisotope(IBDASpecData spectrum, IMsdrChargeStateAssignmentFilter parameters)
        {
            ChargeStateAssignmentWrapper csaWrapper = new ChargeStateAssignmentWrapper();
            short minimumChargeState = 1;
            short maximumChargeState = (short)parameters.MaximumChargeState;
            if (parameters.LimitMaxChargeState == false)
            {
                // When the limit is switched off, 0 is passed in place of MaximumChargeState.
                maximumChargeState = 0;
            }
            bool dummyPass = false;
            double absoluteTolerance = parameters.AbsoluteTolerance;
            // Divides by one million, so the filter's default of 7 becomes 0.000007.
            double relativeTolerance_Fractional = parameters.RelativeTolerance / 1000000;
            IsotopeModel isotopeModel = IsotopeModel.classic;
            if (parameters.RequirePeptideLikeAbundanceProfile)
            {
                isotopeModel = IsotopeModel.Averagine;
            }
            csaWrapper.SetParameters(isotopeModel, minimumChargeState, maximumChargeState, dummyPass, absoluteTolerance, relativeTolerance_Fractional);
            // The reader's Deisotope already skips empty spectra before calling here; this check
            // guards direct callers.
            if (spectrum.XArray.Length == 0)
            {
                throw new ArgumentException("No data points in the peak detected spectrum.");
            }
            double[] mzValues = spectrum.XArray;
            float[] abundanceValues = spectrum.YArray;
            int count = mzValues.Length;
            // Each working array has one slot per input point; psmIndex holds the point's own
            // index, while charge and assignedID start at 0 for the wrapper to fill.
            int[] psmIndex = new int[count];
            int[] charge = new int[count];
            int[] assignedID = new int[count];
            double[] mz = new double[count];
            double[] abundance = new double[count];
            for (int i = 0; i < count; i++)
            {
                psmIndex[i] = i;
                charge[i] = 0;
                assignedID[i] = 0;
                mz[i] = mzValues[i];
                abundance[i] = abundanceValues[i];
            }
            // The return value bounds the loops below: entries at or beyond it are never marked,
            // so they are left out of the output.
            int assignResult = csaWrapper.AssignChargeStates(psmIndex, mz, abundance, charge, assignedID);
            // use isolatePeaks and assignedID to create filtered output peak list
            bool[] isolatePeaks = new bool[count];
            ArrayList unsortedAssignedIDs = new ArrayList();
            float[] newabundanceValues = new float[count];
            // Starts from the original abundances so unassigned points keep theirs; only the first
            // member of each group is overwritten with the group's sum.
            Array.Copy(abundanceValues, newabundanceValues, count);
            int newDataIndex = 0;
            for (int i = 0; i < assignResult; i++)
            {
                int assignedIDValue = assignedID[i];
                // Example: assignedID [3,0,3,5], abundance [10,4,6,2] and result 4 give three
                // points: index 0 with 16, index 1 with 4 and index 3 with 2; index 2 is skipped
                // because ID 3 was already seen.
                if (assignedIDValue > 0)  // this id has members assigned
                {
                    if (!unsortedAssignedIDs.Contains(assignedIDValue))
                    {
                        unsortedAssignedIDs.Add(assignedIDValue);
                        float accumulatedAbundance = (float)abundance[i];
                        for (int k = (i + 1); k < assignResult; k++)
                        {
                            if (assignedID[k] == assignedIDValue)
                            {
                                accumulatedAbundance += (float)abundance[k];
                                isolatePeaks[k] = false;
                            }
                        }
                        isolatePeaks[i] = true;
                        newabundanceValues[i] = accumulatedAbundance;
                        newDataIndex++;

                    }
                }
                else  // default assignment
                {
                    isolatePeaks[i] = true;
                    newDataIndex++;
                }
            }
            BDASpecData bdaSpec = spectrum as BDASpecData;
            double[] chargeStateMZ = new double[newDataIndex];
            float[] chargeStateIntensity = new float[newDataIndex];
            int ii = 0;
            for (int i = 0; i < isolatePeaks.Length; i++)
            {
                if (isolatePeaks[i])
                {
                    // A merged group takes the m/z of its first member in index order.
                    chargeStateMZ[ii] = mzValues[i];
                    chargeStateIntensity[ii] = newabundanceValues[i];
                    ii++;
                }
            }
            bdaSpec.SetData(chargeStateMZ, chargeStateIntensity);
        }
    }
}
