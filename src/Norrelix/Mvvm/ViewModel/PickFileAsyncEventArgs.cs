/*
 * Carries an optional default extension and filter for a file-pick request. Both stay null when
 * they are omitted.
 */
using System;

namespace Norrelix.Mvvm.ViewModel
{
	public class PickFileAsyncEventArgs : EventArgs
    {
        public PickFileAsyncEventArgs(string defaultExtension = null, string filter = null)
        {
            DefaultExtension = defaultExtension;
            Filter = filter;
        }
        public string DefaultExtension { get; }
        public string Filter { get; }
    }
}
