/*
 * Checks that view models stay in step with the providers. The playlist view model and the
 * singleton MediaPlaylistProvider follow each other in both directions, and the details view model
 * reports opening the about box through a property change notification.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DesktopPlayer.Core.DataAccess.Providers;
using DesktopPlayer.ViewModels;
using Xunit;

namespace DesktopPlayer.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public async Task ThePlaylistViewModelAndTheProviderShareTheCurrentItem()
        {
            var folder = TestFiles.NewFolder();
            // The view model works on the shared Instance, so the test must fill and move Instance
            // and not a new provider.
            var provider = MediaPlaylistProvider.Instance;
            var viewModel = new CurrentPlaylistViewModel();
            await provider.GenerateMediaItemsFromPathes(new[] { TestFiles.Touch(folder, "one.mp3"), TestFiles.Touch(folder, "two.mp3") });
            var items = provider.MediaItems.ToList();

            // The command changes the provider's current item. A move made on the provider then
            // shows up in the view model, which exposes the very same MediaItems collection.
            viewModel.SetCurrentMediaItemCommand.Execute(items[1]);
            Assert.Same(items[1], provider.CurrentMediaItem);

            provider.PreviousMedia();
            Assert.Same(items[0], viewModel.CurrentMediaItem);
            Assert.Same(provider.MediaItems, viewModel.MediaItems);
        }

        [Fact]
        public void ShowAboutOpensTheAboutBox()
        {
            var viewModel = new DetailsViewModel();
            string changed = null;
            ((INotifyPropertyChanged)viewModel).PropertyChanged += (sender, e) => changed = e.PropertyName;

            viewModel.ShowAboutCommand.Execute();

            Assert.True(viewModel.IsAboutOpen);
            // The event must name IsAboutOpen, so that bindings to that property are refreshed.
            Assert.Equal(nameof(DetailsViewModel.IsAboutOpen), changed);
        }
    }
}
