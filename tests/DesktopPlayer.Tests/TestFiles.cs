using System;
using System.IO;
using Xunit;

// The providers are singletons that share settings and recent files, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DesktopPlayer.Tests
{
    internal static class TestFiles
    {
        public static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "player-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string Touch(string folder, string name)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, name);
            return path;
        }
    }
}
