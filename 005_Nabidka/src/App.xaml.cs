using System.Windows;

namespace Nabidka
{
    /// <summary>
    /// Interakční logika pro App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
