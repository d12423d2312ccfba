/*
 * Looks up the country of a host through the native GeoIP library, called by P/Invoke. The
 * constructor opens a database handle that code lookups use. Name lookups need only the library's
 * own tables. The finalizer frees the handle when the object is collected.
 */
using System;
using System.Runtime.InteropServices;
namespace ProxyFinderLib.tester
{
    /// <summary>
    /// Country lookup through the GeoIP library over its country database.
    /// </summary>
    internal class GeoLocator
    {
        private const string GeoIP = "libGeoIP.so.1";
        [DllImport(GeoIP)] private static extern IntPtr GeoIP_new(int flags);
        [DllImport(GeoIP)] private static extern IntPtr GeoIP_open(string file, int flags);
        [DllImport(GeoIP)] private static extern void GeoIP_delete(IntPtr handle);
        [DllImport(GeoIP)] private static extern IntPtr GeoIP_country_code_by_name(IntPtr handle, string host);
        [DllImport(GeoIP)] private static extern int GeoIP_id_by_code(string code);
        [DllImport(GeoIP)] private static extern IntPtr GeoIP_name_by_id(int id);
        private IntPtr handle;
        public GeoLocator(string databaseFile)
        {
            // Null opens the default database; a lookup on a null handle would crash the process.
            handle = databaseFile == null ? GeoIP_new(0) : GeoIP_open(databaseFile, 0);
            // A zero handle means the open failed, so no instance is left holding one.
            if (handle == IntPtr.Zero) { throw new ArgumentException("Cannot open " + databaseFile); }
        }
        /// <summary>
        /// The check covers an object whose constructor threw: its finalizer still runs, with a
        /// zero handle.
        /// </summary>
        ~GeoLocator() { if (handle != IntPtr.Zero) { GeoIP_delete(handle); } }
        public string LookupCode(string host) { return Marshal.PtrToStringAnsi(GeoIP_country_code_by_name(handle, host)) ?? "--"; }
        /// <summary>
        /// Maps the code to the library's country id, then the id to its name.
        /// </summary>
        public string GetCountryNameByCode(string code) { return Marshal.PtrToStringAnsi(GeoIP_name_by_id(GeoIP_id_by_code(code))); }
    }
}
