/*
 * Makes a console stand in for a platform's page display. SwitchPage prints the target page name,
 * the view model's type name, whether the view model is new and the data passed along. It then
 * hands every argument unchanged to the base SwitchPage, so the navigator's own switch handling
 * still runs after printing.
 */
using System;
using System.Threading.Tasks;
using Norrelix.Mvvm.ViewModel;

namespace Example
{
    /// <summary>
    /// The platform's part of navigation: here a page is "shown" by printing it.
    /// </summary>
    public class ConsoleNavigator : Navigator
    {
        public ConsoleNavigator(ViewToViewModel startPage, ViewToViewModel mainPage, ViewToViewModel menuPage)
            : base(startPage, mainPage, menuPage)
        {
        }

        public override Task SwitchPage(VmBase viewModel, Type viewType, NavigateEventArgs navArgs, bool isNewViewModel = false)
        {
            Console.WriteLine("Switched to page {0} ({1}, new: {2}) with data {3}",
                navArgs.NextPage, viewModel.GetType().Name, isNewViewModel, navArgs.DataArgs);
            return base.SwitchPage(viewModel, viewType, navArgs, isNewViewModel);
        }
    }
}
