/*
 * Pairs a page name with its view and view model types and its role flags. It also caches the view
 * model instance for preloaded pages.
 */
using System;

namespace Norrelix.Mvvm.ViewModel
{
	public class ViewToViewModel
    {
        /// <summary>
        /// The parameter order here is name, viewModel, view. The Navigator register methods take
        /// view before viewModel.
        /// </summary>
        public ViewToViewModel(string name, Type viewModel, Type view, bool preLoad = false)
        {
            Name = name;
            ViewModel = viewModel;
            View = view;
            PreLoadPage = preLoad;
        }

        public string Name { get; set; }

        public Type ViewModel { get; set; }

        public Type View { get; set; }

        public bool IsStartPage { get; set; }

        public bool IsMainPage { get; set; }

        public bool IsMenuPage { get; set; }

        public bool PreLoadPage { get; set; }

        public VmBase ViewModelInstance { get; set; }
    }
}
