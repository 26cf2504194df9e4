// Stand-in for Prism's Prism.Regions (not served by NuGet here): only the members this project calls.
namespace Prism.Regions
{
    public interface IRegionNavigationJournal
    {
        bool CanGoBack { get; }

        void GoBack();
    }

    public interface IRegionNavigationService
    {
        IRegionNavigationJournal Journal { get; }
    }

    public class NavigationContext
    {
        public NavigationContext(IRegionNavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public IRegionNavigationService NavigationService { get; private set; }
    }
}
