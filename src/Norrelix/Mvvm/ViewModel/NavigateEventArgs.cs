/*
 * Describes one navigation request, of two kinds. URL requests carry the current page, a URL and a
 * new-tab flag. Page requests carry the target page name, optional data, a modal flag and an
 * optional view model. Navigator.NavigateTo uses that view model, when it is set, instead of
 * looking one up or creating one.
 */
using System;
using System.Diagnostics;

namespace Norrelix.Mvvm.ViewModel
{
    public class NavigateEventArgs : EventArgs
    {
        public NavigateEventArgs(string currentPage, bool newTab, string url)
        {
            CurrentPage = currentPage;
            NewTab = newTab;
            Url = url;
        }

        public NavigateEventArgs(string currentPage, string nextPage, bool isModal = false, VmBase currentViewModel = null)
        {
            CurrentViewModel = currentViewModel;
            NextPage = nextPage;
            CurrentPage = currentPage;
            IsModal = isModal;
        }

        public NavigateEventArgs(string currentPage, string nextPage, object data, bool isModal = false,
            VmBase currentViewModel = null)
        {
            Debug.WriteLine("NavigateEventArgs - ctor - Begin");
            CurrentViewModel = currentViewModel;
            NextPage = nextPage;
            CurrentPage = currentPage;
            DataArgs = data;
            IsModal = isModal;
            Debug.WriteLine("NavigateEventArgs - ctor - End");
        }

        /// <summary>
        /// Passed to a newly built view model's constructor, or to ReInitialize when the view model
        /// is reused.
        /// </summary>
        public object DataArgs { get; set; }

        public bool IsModal { get; set; }

        public VmBase CurrentViewModel { get; set; }

        public string Url { get; set; }

        public string NextPage { get; set; }

        /// <summary>
        /// Given to a reused view model's ReInitialize as the page being left.
        /// </summary>
        public string CurrentPage { get; set; }

        public bool NewTab { get; set; }
    }
}
