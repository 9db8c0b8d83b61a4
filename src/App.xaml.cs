using System.Windows;

namespace WpfApplication2
{
    public partial class App : Application
    {
    }
}
