using System.Resources;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The library's message texts, read from Tm.resx; MSUF.FormatMessageString reads the same
    /// resources by key.
    /// </summary>
    internal static class Tm
    {
        private static readonly ResourceManager s_Resources = new ResourceManager(typeof(Tm));

        internal static string Caught
        {
            get { return s_Resources.GetString("Caught"); }
        }
    }
}
