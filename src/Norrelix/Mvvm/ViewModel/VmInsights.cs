using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Norrelix.Mvvm.ViewModel
{
    public static class VmInsights
    {
        /// <summary>
        /// Records a page view in the debug output; properties may be null.
        /// </summary>
        public static void LogPage(string pageName, IDictionary<string, string> properties)
        {
            var props = properties == null ? string.Empty : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            Debug.WriteLine(string.Format("VmInsights - LogPage - {0} {1}", pageName, props));
        }
    }
}
