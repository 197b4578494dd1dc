using System;
using System.Diagnostics;
using System.Text;
using System.Reflection;


namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Shared helpers for trace output, cloning range arrays and formatting resource messages.
    /// </summary>
    public static class MSUF
    {
        /// <summary>
        /// Dump the exception to the 'MassSpecDataReader' trace switch.
        /// </summary>
        /// <param name="e"></param>
        static public void DumpTrace( System.Exception e )
        {
            if ( e != null )
            {
                // Both lines test TS.TraceError separately, so output appears only when the
                // "MassSpecDataReader" switch is at Error level or higher.
                Trace.WriteLineIf( MSUF.TS.TraceError, Messages.Caught );
                Trace.WriteLineIf( MSUF.TS.TraceError, e );
            }
        }
        //
        //  static debug switch
        //
        public static TraceSwitch TS = new TraceSwitch( "MassSpecDataReader", "Debugging" );

        /// <summary>
        /// Dump the exception (with its stack) to the 'MassSpecDataReader' trace switch.
        /// </summary>
        /// <param name="e"></param>
        static public void DumpTraceWithStack( System.Exception e )
        {
            if ( e != null )
            {
                Trace.WriteLineIf( MSUF.TS.TraceError, Messages.Caught );
                Trace.WriteLineIf( MSUF.TS.TraceError, e );
                // Writes the stack trace again as its own line after the full exception text.
                Trace.WriteLineIf( MSUF.TS.TraceError, e.StackTrace );
            }
        }

        //************************************************************************
        /// <summary>
        /// Perform a deep-copy on an arrary of IRange objects
        /// </summary>
        /// <param name="value">the array to be cloned</param>
        /// <returns>the cloned array</returns>
        //************************************************************************
        public static IRange[] RangeArrayClone( IRange[] value )
        {
            // A null input stays null rather than becoming an empty array.
            if ( value == null )
            {
                return null;
            }

            IRange[] localValue = new IRange[value.Length];
            for ( int i = 0; i < value.Length; i++ )
            {
                // Each element is cloned, so later changes to the copies do not reach the caller's
                // ranges; a null element throws NullReferenceException.
                localValue[i] = value[i].Clone();
            }

            return localValue;
        }

        //************************************************************************
        /// <summary>
        /// Format a message string taken from an internal resource file.
        /// </summary>           
        /// <param name="formatStringKey">the resource file key of the formatted message</param>
        /// <param name="messageParameters">the format arguments</param>
        /// <returns>the formatted string</returns>
        //************************************************************************
        static public string FormatMessageString( string formatStringKey, params Object[] messageParameters )
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string unformattedString = BaseUtilities.GetResourceStringForAssembly( assembly, formatStringKey, true );

            string formattedString = null;
            StringBuilder builder = new StringBuilder();
            try
            {
                // With null parameters the builder stays empty, so the method returns an empty
                // string, not the unformatted resource text.
                if ( messageParameters != null) 
                {
                    builder.AppendFormat( unformattedString, messageParameters );
                }
                formattedString = builder.ToString();
            }
            catch ( FormatException ex )
            {
                Trace.Write( ex.Message );
                // If the resource text and the arguments do not match, for example "{2}" with only
                // two arguments, the raw resource text is returned instead of failing.
                formattedString = unformattedString;
            }
            return formattedString;
        }
    }
}
