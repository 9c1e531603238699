// Stand-in for MaterialDesignThemes.Wpf.DialogHost, which no registry here serves.
// Only what the launcher calls: Identifier, Show(content, identifier) and CloseDialogCommand.
// The dialog opens in a Popup (its own window, so it stands above the WebView2) centred on the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    public class DialogHost : ContentControl
    {
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand();

        public static readonly DependencyProperty IdentifierProperty =
            DependencyProperty.Register("Identifier", typeof(object), typeof(DialogHost));

        public object Identifier
        {
            get { return GetValue(IdentifierProperty); }
            set { SetValue(IdentifierProperty, value); }
        }

        private static readonly List<DialogHost> LoadedHosts = new List<DialogHost>();

        public DialogHost()
        {
            Loaded += (s, e) => LoadedHosts.Add(this);
            Unloaded += (s, e) => LoadedHosts.Remove(this);
        }

        // Completes with the CloseDialogCommand's parameter when the dialog closes.
        public static Task<object> Show(object content, object dialogIdentifier)
        {
            var host = LoadedHosts.FirstOrDefault(h => Equals(h.Identifier, dialogIdentifier));
            if (host == null)
                throw new InvalidOperationException($"No loaded DialogHost has the Identifier '{dialogIdentifier}'.");

            var closed = new TaskCompletionSource<object>();
            var frame = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Padding = new Thickness(16),
                Child = new ContentPresenter { Content = content }
            };
            var popup = new Popup { Child = frame, PlacementTarget = host, Placement = PlacementMode.Center, StaysOpen = true };
            frame.CommandBindings.Add(new CommandBinding(CloseDialogCommand, (s, e) =>
            {
                popup.IsOpen = false;
                host.IsEnabled = true;
                closed.TrySetResult(e.Parameter);
            }));

            // MaterialDesign's Show throws when the host already has a dialog open, but this stub
            // does no such check and opens a second popup over the first.
            host.IsEnabled = false;
            popup.IsOpen = true;
            return closed.Task;
        }
    }
}
