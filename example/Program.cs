/*
 * Runs the example from start to end. It registers settings taken from the command line in Ioc and
 * initializes the library. Through the mobile service it posts two links, then reads and deletes
 * the ones whose company is Norrelix. It builds a console navigator to get the start page. Finally
 * it binds the start view model's Email to a label, to show the sign-up command following the
 * email validation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Exchange;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norrelix.Mvvm.ViewModel;
using Norrelix.Mvvm.ViewModel.Model;
using ViewModel;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Usage: Example url key, with the mobile service backend listening on url.
        /// </summary>
        public static async Task Main(string[] args)
        {
            // args[0] is the service URL and args[1] the key, and with fewer than two arguments
            // this line throws. The settings go in before Initialize runs, because Initialize
            // reads them from Ioc.
            Ioc.Instance.RegisterInstance<ISettings>(new Settings(args[0], args[1]));
            InitializeNorrelixMvvm.Initialize(Ioc.Instance);

            var api = ApiMobileModel.Instance;
            foreach (var name in new[] { "Docs", "Blog" })
            {
                var posted = await api.Post<LinkData, JObject>("links",
                    new LinkData { DisplayName = name, LinkUrl = "http://localhost/" + name, Company = "Norrelix" });
                Console.WriteLine("Post {0}: {1} {2}", name, posted.Status, posted.Result?.ToString(Formatting.None));
            }
            var links = await api.Get<List<LinkData>>("links", "Company", "Norrelix");
            Console.WriteLine("Get: {0}, {1} links", links.Status, links.Result?.Count);
            // The body is null, so the query filter alone selects what the service deletes. The
            // answer lists the removed objects, which gives the printed count.
            var deleted = await api.Delete<object, JArray>("links", null, "Company", "Norrelix");
            Console.WriteLine("Delete: {0}, {1} links", deleted.Status, deleted.Result?.Count);

            var navigator = new ConsoleNavigator(new ViewToViewModel("Start", typeof(StartVm), typeof(object)),
                new ViewToViewModel("Main", typeof(MainVm), typeof(object)),
                new ViewToViewModel("Menu", typeof(MainVm), typeof(object)));
            Ioc.Instance.RegisterInstance<Navigator>(navigator);
            var start = (StartVm) navigator.GetStartPage();
            Console.WriteLine("Start page: {0}", start.CurrentPage);

            var label = new Label();
            new NorrelixBinding(start, nameof(StartVm.Email), label, nameof(Label.Text), NorrelixBindingMode.SourceToTarget);
            // Each assignment reaches the label through the SourceToTarget binding. CanExecute
            // then reports whatever enabled state the email validation left on the command.
            foreach (var email in new[] { "ann@", "ann@example.com" })
            {
                start.Email = email;
                Console.WriteLine("Email {0}: label shows {1}, sign-up enabled: {2}", email, label.Text,
                    start.SignUpCommand.CanExecute(null));
            }
            // Execute does not consult CanExecute, so this runs even while the command is
            // disabled. It raises NavigateTo for Main with the current Email, and the navigator
            // that created the start page switches, which ConsoleNavigator prints.
            start.SignUpCommand.Execute(null);
        }
    }
}
