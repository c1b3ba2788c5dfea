/*
 * Drives Navigator through RecordingNavigator, which logs each SwitchPage call before letting the
 * base run. Start maps to StartVm, while Main and Menu both map to MainVm. The tests check that
 * the start view model gets its page name and navigator, and that navigating twice to Main first
 * builds a MainVm and then reuses it through ReInitialize. They also check that unknown or already
 * registered page names throw, and that the menu toggle reports open, then closed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Norrelix.Mvvm.ViewModel;
using Xunit;

namespace Norrelix.Mvvm.Tests
{
    public class NavigatorTests
    {
        public class StartVm : VmBase
        {
            public StartVm(object data)
            {
            }

            /// <summary>
            /// Exposes the protected Navigator so the test can confirm SetNavigator received this
            /// navigator.
            /// </summary>
            public Navigator UsedNavigator => Navigator;

            public void GoToMain(object data)
            {
                OnNavigateTo("Main", data);
            }
        }

        public class MainVm : VmBase
        {
            public MainVm(object data)
            {
                Data = data;
            }

            public object Data { get; private set; }
            public string LastPage { get; private set; }

            /// <summary>
            /// Records what the navigator passes when it reuses this instance, which tells reuse
            /// apart from construction.
            /// </summary>
            public override Task ReInitialize(string lastPage, object data)
            {
                LastPage = lastPage;
                Data = data;
                return base.ReInitialize(lastPage, data);
            }
        }

        /// <summary>
        /// Stands for the platform's navigator, which shows the page that SwitchPage gets.
        /// </summary>
        private class RecordingNavigator : Navigator
        {
            public RecordingNavigator()
                : base(new ViewToViewModel("Start", typeof(StartVm), typeof(object)),
                    new ViewToViewModel("Main", typeof(MainVm), typeof(string)),
                    new ViewToViewModel("Menu", typeof(MainVm), typeof(object)))
            {
            }

            public List<Tuple<VmBase, Type, bool>> Switches { get; } = new List<Tuple<VmBase, Type, bool>>();

            public override Task SwitchPage(VmBase viewModel, Type viewType, NavigateEventArgs navArgs, bool isNewViewModel = false)
            {
                Switches.Add(Tuple.Create(viewModel, viewType, isNewViewModel));
                return base.SwitchPage(viewModel, viewType, navArgs, isNewViewModel);
            }
        }

        [Fact]
        public void StartPageViewModelNavigatesToMainPageAndReusesIt()
        {
            var navigator = new RecordingNavigator();
            var before = 0;
            var after = 0;
            navigator.BeforeNavigate += (s, e) => before++;
            navigator.AfterNavigate += (s, e) => after++;

            var start = (StartVm) navigator.GetStartPage();
            Assert.Equal("Start", start.CurrentPage);
            Assert.Same(navigator, start.UsedNavigator);

            start.GoToMain("first");
            // The first navigation constructs MainVm, so Data comes from the constructor and
            // isNewViewModel is true.
            var main = Assert.IsType<MainVm>(navigator.Switches[0].Item1);
            Assert.Equal(typeof(string), navigator.Switches[0].Item2);
            Assert.True(navigator.Switches[0].Item3);
            Assert.Equal("first", main.Data);
            Assert.Equal("Main", main.CurrentPage);

            // The same MainVm is reused: isNewViewModel is false, and ReInitialize gets the
            // previous page Start and the new data.
            start.GoToMain("second");
            Assert.Same(main, navigator.Switches[1].Item1);
            Assert.False(navigator.Switches[1].Item3);
            Assert.Equal("Start", main.LastPage);
            Assert.Equal("second", main.Data);
            // BeforeNavigate and AfterNavigate each fired once per navigation.
            Assert.Equal(2, before);
            Assert.Equal(2, after);
        }

        [Fact]
        public async Task UnknownOrDuplicatePageNamesThrow()
        {
            var navigator = new RecordingNavigator();

            // The test expects InvalidOperationException for an unregistered target and for a name
            // the constructor already registered; neither reaches SwitchPage.
            await Assert.ThrowsAsync<InvalidOperationException>(() =>
                navigator.NavigateTo(new NavigateEventArgs("Start", "Nowhere")));
            Assert.Throws<InvalidOperationException>(() => navigator.RegisterPage("Main", typeof(MainVm), typeof(object)));
            Assert.Empty(navigator.Switches);
        }

        [Fact]
        public void ToggleMenuPageOpensThenCloses()
        {
            var navigator = new RecordingNavigator();
            var presented = new List<bool>();
            navigator.MenuRefresh += (s, isPresented) => presented.Add(isPresented);

            navigator.ToggleMenuPage();
            navigator.ToggleMenuPage();

            // Starting from closed, the first toggle reports true and the second false, so each
            // call flips the menu state.
            Assert.Equal(new[] { true, false }, presented);
        }
    }
}
