/*
 * Code-behind of a WPF user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace FentaLor
{
    public partial class ConfigWindow : UserControl
    {
        public ConfigWindow()
        {
            InitializeComponent();
        }
    }
}
