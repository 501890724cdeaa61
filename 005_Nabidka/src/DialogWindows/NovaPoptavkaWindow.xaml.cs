using System.Windows;

namespace Nabidka.DialogWindows
{
    /// <summary>
    /// New or edited request (several copies at once); its DataContext is a NovaPoptavkaViewModel, whose UlozitCommand closes it.
    /// </summary>
    public partial class NovaPoptavkaWindow : Window
    {
        public NovaPoptavkaWindow()
        {
            InitializeComponent();
        }
    }
}
