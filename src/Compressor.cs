/*
 * Extracts every file entry of a zip archive under a destination folder and refuses any entry
 * whose resolved path would land outside that folder.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace FentaLor
{
    public class Compressor
    {
        public static bool Decompress(string zipPath, string destinyPath)
        {
            // A null or empty destination means the current directory. The trailing separator
            // keeps the prefix check exact: with a base of C:\out\, an entry that resolves to
            // C:\output\x fails the StartsWith test.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(destinyPath) ? "." : destinyPath);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            using (var archive = ZipFile.Open(zipPath, ZipArchiveMode.Read))
            {
                foreach (var entry in archive.Entries)
                {
                    if (!entry.FullName.EndsWith("/")) // Verifica se é um arquivo, não um diretório
                    {
                        var targetPath = Path.GetFullPath(Path.Combine(basePath, entry.FullName));
                        if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                            throw new InvalidDataException($"A entrada '{entry.FullName}' está fora da pasta de destino");

                        // Directory entries are skipped, so folders are created from each file's
                        // own path; existing files are overwritten.
                        Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                        entry.ExtractToFile(targetPath, true);
                    }
                }
            }
            // Returns true whenever extraction finishes; any problem comes out as an exception
            // instead.
            return true;
        }
    }
}
