using System.Windows;
using System.Windows.Markup;

namespace FentaLor
{
    public partial class App : Application, System.Windows.Markup.IComponentConnector
    {
    }
}
