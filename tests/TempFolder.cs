using System;
using System.IO;
using Xunit;

// WydConfig.Save writes Config.bin in the current folder: the tests don't run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FentaLor.Tests
{
    public static class TempFolder
    {
        public static string Create()
        {
            var path = Path.Combine(Path.GetTempPath(), "cytania-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
