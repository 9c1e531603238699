/*
 * Tests Compressor.Decompress against zip archives built on the fly in a fresh temp folder. One
 * test checks that nested entries land under the target folder, and the other checks that an entry
 * climbing out of it is refused.
 */
using System.IO;
using System.IO.Compression;
using Xunit;

namespace FentaLor.Tests
{
    public class CompressorTests
    {
        /// <summary>
        /// Each entry's text is "conteudo " followed by its own name, so reading an extracted file
        /// shows which entry it came from.
        /// </summary>
        private static string Zip(string folder, params string[] entries)
        {
            var zipPath = Path.Combine(folder, "update.zip");
            using (var archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                foreach (var entry in entries)
                    using (var writer = new StreamWriter(archive.CreateEntry(entry).Open()))
                        writer.Write("conteudo " + entry);
            }
            return zipPath;
        }

        [Fact]
        public void Decompress_puts_nested_files_under_the_target_folder()
        {
            var folder = TempFolder.Create();
            var target = Path.Combine(folder, "client");

            Assert.True(Compressor.Decompress(Zip(folder, "Renvador.exe", "UI/", "UI/Skins/main.bin"), target));

            Assert.Equal("conteudo Renvador.exe", File.ReadAllText(Path.Combine(target, "Renvador.exe")));
            Assert.Equal("conteudo UI/Skins/main.bin", File.ReadAllText(Path.Combine(target, "UI", "Skins", "main.bin")));
        }

        [Fact]
        public void Decompress_refuses_an_entry_outside_the_target_folder()
        {
            var folder = TempFolder.Create();
            var target = Path.Combine(folder, "client");

            // "../escaped.txt" would resolve to folder/escaped.txt, one level above target.
            // Decompress must throw InvalidDataException instead of writing it, and the next line
            // checks that no such file appeared.
            Assert.Throws<InvalidDataException>(() => Compressor.Decompress(Zip(folder, "../escaped.txt"), target));
            Assert.False(File.Exists(Path.Combine(folder, "escaped.txt")));
        }
    }
}
