/*
 * Starts the application as a single instance and handles the minimize and close buttons of window
 * templates. Main claims a named mutex before it creates the App. A second process finds the name
 * already taken, shows a message and returns without running. The click handlers work for any
 * window whose template hosts the button, because they reach the window through the sender's
 * templated parent.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace FentaLor
{
    public partial class App : Application
    {
        /// <summary>
        /// Held in a static field for the whole run, so the named mutex stays owned and referenced
        /// until the process exits.
        /// </summary>
        public static Mutex mutex;

        [STAThread]
        public static void Main()
        {
            // The mutex is named after the assembly's Guid attribute; GetValue(0) throws if the
            // assembly has no such attribute.
            var guidAssembly = ((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false).GetValue(0)).Value;
            mutex = new Mutex(true, guidAssembly, out bool createdNew);

            if (!createdNew)
            {
                MessageBox.Show("O CytaNia já está em execução", "Aplicativo já aberto");
                return;
            }

            var app = new App();
            app.InitializeComponent();
            app.Run();
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {

        }

        private void MinimizeClick(object sender, RoutedEventArgs e)
        {
            ((Window)((FrameworkElement)sender).TemplatedParent).WindowState = WindowState.Minimized;
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            // Only the main window asks for confirmation; any other templated window closes at
            // once.
            if (window is MainWindow)
            {
                if (MessageBox.Show("Tem certeza que deseja sair?", "Sair da aplicação", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }

            window.Close();
        }
    }
}
