using System.Resources;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The library's message texts, read from Messages.resx; MSUF.FormatMessageString reads the
    /// same resources by key.
    /// </summary>
    internal static class Messages
    {
        private static readonly ResourceManager s_Resources = new ResourceManager(typeof(Messages));

        internal static string Caught
        {
            get { return s_Resources.GetString("Caught"); }
        }
    }
}
