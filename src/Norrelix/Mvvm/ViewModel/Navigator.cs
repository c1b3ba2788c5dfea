/*
 * Keeps a registry of named pages and drives navigation between them. Pages are registered under
 * unique names, and the flags on each registration mark the start, main and menu pages.
 * GenerateViewModel builds a page's view model through Ioc and wires its NavigateTo event back to
 * this navigator. NavigateTo then raises BeforeNavigate, closes the menu, builds or reuses the
 * view model and calls SwitchPage, which does nothing here and is meant to be overridden to show
 * the view. Last, it raises AfterNavigate. The menu's open state is tracked here and announced
 * through MenuRefresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norrelix.Mvvm.ViewModel
{
    public class Navigator : IInjectable
    {
        /// <summary>
        /// Page name to registration. RegisterPage throws on a repeated name.
        /// </summary>
        public Dictionary<string, ViewToViewModel> Views { get; set; } = new Dictionary<string, ViewToViewModel>();
        public static Action<string> NavigateUrlAction;
        /// <summary>
        /// ToggleMenuPage flips this flag, and NavigateTo resets it to false.
        /// </summary>
        private bool _menuPageIsPresented;

        public Navigator()
        {
        }

        /// <summary>
        /// Each page's flags come from its Register call. The flags and PreLoadPage already set on
        /// the passed objects are not carried over, because new registrations are built from their
        /// name and types.
        /// </summary>
        public Navigator(ViewToViewModel welcomePage, ViewToViewModel mainPage, ViewToViewModel menuPage)
        {
            RegisterStartPage(welcomePage.Name, welcomePage.View, welcomePage.ViewModel);
            RegisterMainPage(mainPage.Name, mainPage.View, mainPage.ViewModel);
            RegisterMenuPage(menuPage.Name, menuPage.View, menuPage.ViewModel);
        }

        public Navigator(ViewToViewModel mainPage, ViewToViewModel menuPage)
        {
            RegisterMainPage(mainPage.Name, mainPage.View, mainPage.ViewModel);
            RegisterMenuPage(menuPage.Name, menuPage.View, menuPage.ViewModel);
        }

        public Ioc Ioc { get; set; }

        public void Init()
        {
        }

        public static void Initialize()
        {
        }

        public ViewToViewModel GetVtVm(string name)
        {
            // Throws instead of returning null for an unknown name.
            if (Views.ContainsKey(name))
            {
                return Views[name];
            }
            throw new InvalidOperationException(string.Format("There is no page named {0} registered!", name));
        }

        public void RegisterPage(string name, Type viewModel, Type view)
        {
            RegisterPage(new ViewToViewModel(name, viewModel, view));
        }

        public virtual void RegisterPage(ViewToViewModel vtvm)
        {
            if (Views.ContainsKey(vtvm.Name))
                throw new InvalidOperationException(string.Format("A page named {0} is already registered!", vtvm.Name));

            Views.Add(vtvm.Name, vtvm);
        }

        public void RegisterMainPage(string name, Type view, Type viewModel)
        {
            // Main pages are preloaded, so NavigateTo caches their view model and reuses it on
            // later visits. Unlike start and menu pages, older main flags are not cleared.
            RegisterPage(new ViewToViewModel(name, viewModel, view) {IsMainPage = true, PreLoadPage = true});
        }

        public object GetMainPage(object para = null)
        {
            // Takes the first flagged entry the dictionary enumerates. When none matches,
            // FirstOrDefault yields a pair whose Value is null, which the check below detects.
            var key = Views.ToList().FirstOrDefault(p => p.Value.IsMainPage);
            if (key.Value != null)
                return GenerateViewModel(key.Value, para);
            throw new InvalidOperationException("There is no StartPage registered, please use RegisterStartPage!");
        }


        public void RegisterStartPage(string name, Type view, Type viewModel)
        {
            // Clears the flag on any earlier start page so that GetStartPage finds this one.
            foreach (var v in Views.ToList().Where(p => p.Value.IsStartPage))
            {
                v.Value.IsStartPage = false;
            }

            RegisterPage(new ViewToViewModel(name, viewModel, view) {IsStartPage = true});
        }

        public object GetStartPage(object para = null)
        {
            var key = Views.ToList().FirstOrDefault(p => p.Value.IsStartPage);
            if (key.Value != null)
                return GenerateViewModel(key.Value, para);
            throw new InvalidOperationException("There is no StartPage registered, please use RegisterStartPage!");
        }

        public void RegisterMenuPage(string name, Type view, Type viewModel)
        {
            foreach (var v in Views.ToList().Where(p => p.Value.IsMenuPage))
            {
                v.Value.IsMenuPage = false;
            }

            RegisterPage(new ViewToViewModel(name, viewModel, view) {IsMenuPage = true});
        }

        public object GetMenuPage(object para = null)
        {
            var key = Views.ToList().FirstOrDefault(p => p.Value.IsMenuPage);
            if (key.Value != null)
                return GenerateViewModel(key.Value, para);
            throw new InvalidOperationException("There is no Menu Page registered, please use RegisterMenuPage!");
        }

        public ViewToViewModel GetVtVmMainPage()
        {
            // Returns null when no page carries the flag, whereas GetMainPage throws.
            return Views.FirstOrDefault(p => p.Value.IsMainPage).Value;
        }

        public ViewToViewModel GetVtVmMenuPage()
        {
            return Views.FirstOrDefault(p => p.Value.IsMenuPage).Value;
        }

        public ViewToViewModel GetVtVmStartPage()
        {
            return Views.FirstOrDefault(p => p.Value.IsStartPage).Value;
        }

        public static event EventHandler WillEnterForeground;

        [Obsolete("Keine referenzen")]
        public static void OnWillEnterForeground()
        {
            EventHandler handler = WillEnterForeground;
            if (handler != null)
            {
                // This is a static event, so the sender is null.
                handler(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens the menu when it is closed and closes it when it is open; NavigateTo also closes it.
        /// </summary>
        public virtual void ToggleMenuPage()
        {
            if (!_menuPageIsPresented)
            {
                MenuPagePresented(true);
                _menuPageIsPresented = true;
            }
            else
            {
                MenuPagePresented(false);
                _menuPageIsPresented = false;
            }
        }

        public event EventHandler<bool> MenuRefresh;

        public virtual void MenuPagePresented(bool isPresented)
        {
            // Only raises MenuRefresh. Callers keep _menuPageIsPresented in step with it.
            EventHandler<bool> handler = MenuRefresh;
            if (handler != null)
            {
                handler(this, isPresented);
            }
        }

        public virtual Task SwitchPage(VmBase viewModel, Type viewType, NavigateEventArgs navArgs,
            bool isNewViewModel = false)
        {
            // Does nothing here. An override shows the view; isNewViewModel tells it whether the
            // view model was just built or reused.
            return Task.FromResult<object>(null);
        }

        public object GenerateViewModel(ViewToViewModel vtvm, object args)
        {
            // Yields null when the built object is not a VmBase, and the wiring below is skipped.
            VmBase instance = Ioc.GenerateViewModel(vtvm.ViewModel, args) as VmBase;
            if (instance != null)
            {
                instance.CurrentPage = vtvm.Name;
                instance.SetNavigator(this);
                // Unsubscribing first leaves a single handler when the same view model passes
                // through here again, so one request does not navigate twice.
                instance.NavigateTo -= Instance_NavigateTo;
                instance.NavigateTo += Instance_NavigateTo;
            }
            return instance;
        }

        private async void Instance_NavigateTo(object sender, NavigateEventArgs e)
        {
            // As an async void handler, it is not awaited by whoever raised the event.
            await NavigateTo(e);
        }

        public object GenerateView(Type viewType, VmBase viewModel)
        {
            return Ioc.GenerateView(viewType, viewModel);
        }

        public object GenerateView(Type viewType)
        {
            return Ioc.GenerateView(viewType);
        }

        public virtual void NavigateUrl(string url, NavigateEventArgs navArgs)
        {
        }

        public event EventHandler<NavigateEventArgs> BeforeNavigate;

        public virtual object OnBeforeNavigate(NavigateEventArgs navArgs)
        {
            if (navArgs != null)
            {
                EventHandler<NavigateEventArgs> handler = BeforeNavigate;
                if (handler != null)
                {
                    handler(this, navArgs);
                }

                // Logs the target page and returns its data. With null navArgs, nothing is raised
                // or logged.
                VmInsights.LogPage(navArgs.NextPage, null);
                return navArgs.DataArgs;
            }
            return null;
        }

        public event EventHandler<NavigateEventArgs> AfterNavigate;

        public virtual void OnAfterNavigate(NavigateEventArgs navArgs)
        {
            EventHandler<NavigateEventArgs> handler = AfterNavigate;
            if (handler != null)
            {
                handler(this, navArgs);
            }
        }

        public virtual Task NavigateBack(NavigateEventArgs navArgs = null)
        {
            return Task.FromResult<object>(null);
        }

        public virtual Task NavigateToUrl(NavigateEventArgs navArgs)
        {
            return Task.FromResult<object>(null);
        }

        public virtual VmBase GetViewModel(ViewToViewModel vtvm, object args, out bool isNewViewModel)
        {
            VmBase vm;
            // Reuse needs both PreLoadPage and a cached instance. The first visit to a preloaded
            // page still builds one, and NavigateTo then caches it.
            if (vtvm.PreLoadPage && vtvm.ViewModelInstance != null)
            {
                vm = vtvm.ViewModelInstance;
                isNewViewModel = false;
            }
            else
            {
                vm = (VmBase) GenerateViewModel(vtvm, args);
                isNewViewModel = true;
            }
            return vm;
        }

        public async virtual Task NavigateTo(NavigateEventArgs navArgs)
        {
            // The before-event and the page log run before the name check, so they also fire for
            // an unknown page that then throws. navArgs must not be null, since NextPage is read
            // below.
            OnBeforeNavigate(navArgs);
            MenuPagePresented(false);
            _menuPageIsPresented = false;
            ViewToViewModel vtvm;
            if (Views.ContainsKey(navArgs.NextPage))
            {
                vtvm = Views[navArgs.NextPage];
            }
            else
            {
                throw new InvalidOperationException(string.Format("No page with the name {0} is registerted!",
                    navArgs.NextPage));
            }

            bool isNewVm = false;

            // An entry with no view or view model type skips switching but still raises
            // AfterNavigate.
            if (vtvm != null && vtvm.View != null && vtvm.ViewModel != null)
            {
                // A supplied CurrentViewModel takes priority and leaves isNewVm false, so it is
                // reinitialized. For example, on a second visit to the main page, the cached
                // instance is found, isNewVm stays false, ReInitialize runs, and then SwitchPage
                // receives false.
                var viewModel = (navArgs.CurrentViewModel ?? GetViewModel(vtvm, navArgs.DataArgs, out isNewVm));
                // Caches whatever view model a preloaded page uses, including a supplied one.
                if (vtvm.PreLoadPage) vtvm.ViewModelInstance = viewModel;
                if (!isNewVm)
                {
                    // A reused view model's constructor ran on an earlier visit, so it receives
                    // the page being left and the new data here instead.
                    await viewModel.ReInitialize(navArgs.CurrentPage, navArgs.DataArgs);
                }

                await SwitchPage(viewModel, vtvm.View, navArgs, isNewVm);
            }
            OnAfterNavigate(navArgs);
        }

        public virtual object GetMasterViewModel(object args = null)
        {
            // Master maps to the menu page and detail maps to the start page.
            return GetMenuPage(args);
        }

        public virtual object GetDetailViewModel(object args = null)
        {
            return GetStartPage(args);
        }

        public virtual object GetMainPageViewModel(object args = null)
        {
            return GetMainPage(args);
        }
    }
}
