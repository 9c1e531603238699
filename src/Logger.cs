/*
 * Appends timestamped lines to a per-day text file in an Updater folder under the current
 * directory. Each instance has its own StreamWriter, but all instances share one static lock.
 * Every write is flushed at once, so lines reach the disk even if the process stops soon after.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace FentaLor
{
    public class Logger : IDisposable
    {
        private StreamWriter Sw { get; set; }

        public Logger()
        {
            var path = Path.Combine(Environment.CurrentDirectory, "Updater");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            var dt = DateTime.Now;
            // Append mode keeps earlier entries from the same day. The file name uses the
            // day-month-year at construction, so a logger that lives past midnight keeps writing
            // to that earlier file.
            Sw = new StreamWriter($"Updater\\LogsLauncher-{dt:dd-MM-yyyy}.txt", true);
        }

        ~Logger()
        {
            this.Dispose();
        }

        public void Log(string text)
        {
            lock(_lock)
            {
                var dt = DateTime.Now;
                Sw.WriteLine($">> {dt:HH:mm:ss} {text}");
                Sw.Flush();
            }
        }

        /// <summary>
        /// When the argument is omitted, CallerMemberName fills property with the calling member's
        /// name.
        /// </summary>
        public void LogException(Exception e, [CallerMemberName] string property = "")
        {
            lock (_lock)
            {
                var dt = DateTime.Now;
                Sw.WriteLine($">> {dt:HH:mm:ss}: {e.Message}\n\nExceção foi gerada em {property}\n\n Stack: {e.StackTrace}");
                Sw.Flush();
            }
        }

        public void Dispose()
        {
            // Setting the writer to null makes repeat calls, including the one from the finalizer,
            // do nothing.
            if (Sw != null)
            {
                Sw.Flush();
                Sw.Dispose();
                Sw = null;
            }
        }

        private static object _lock = new object();
    }
}
