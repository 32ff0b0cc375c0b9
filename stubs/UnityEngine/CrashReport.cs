// Stand-in for Unity's UnityEngine.CrashReport (not the engine): reports of earlier native crashes; a headless run keeps none.
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class CrashReport
    {
        static readonly List<CrashReport> s_Reports = new List<CrashReport>();
        public readonly string text;
        public static CrashReport[] reports { get { return s_Reports.ToArray(); } }
        public static void RemoveAll() { s_Reports.Clear(); }
    }
}
