/*
 * Hosts the launcher's main window. It starts the embedded WebView2 browser on a fixed portal page
 * and forwards the window's load and close events to the view model's commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;
using FentaLor.ViewModel;

namespace FentaLor
{
    public partial class MainWindow : Window
    {
        public WydConfig Config { get; set; }

        public MainWindow()
        {
            this.InitializeComponent();
            InitializeBrowser();
        }

        /// <summary>
        /// The constructor does not await this method. The browser profile is kept in a Renvador
        /// folder under local application data, and the page source is set only after the core is
        /// ready.
        /// </summary>
        public async void InitializeBrowser()
        {
            string userDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Renvador";
            var environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder, null);
            await webView.EnsureCoreWebView2Async(environment);
            webView.Source = new Uri("https://game-portal.example/launcher");
        }

        /// <summary>
        /// DataContext must be a MainWindowViewModel; otherwise the cast throws.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((MainWindowViewModel)DataContext).ActivateCommand.Execute(null);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            ((MainWindowViewModel)DataContext).CloseCommand.Execute(null);
        }
    }
}
