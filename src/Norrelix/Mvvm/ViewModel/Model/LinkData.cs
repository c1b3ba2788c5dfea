/*
 * Plain property bag holding a display name, link URL and company.
 */
namespace Norrelix.Mvvm.ViewModel.Model
{
    public class LinkData
    {
        public string DisplayName { get; set; }
        public string LinkUrl { get; set; }
        public string Company { get; set; }

    }
}
