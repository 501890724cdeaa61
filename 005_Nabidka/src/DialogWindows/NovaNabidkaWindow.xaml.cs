using System.Windows;

namespace Nabidka.DialogWindows
{
    /// <summary>
    /// New or edited offer; its DataContext is a NovaNabidkaViewModel, whose UlozitCommand closes it.
    /// </summary>
    public partial class NovaNabidkaWindow : Window
    {
        public NovaNabidkaWindow()
        {
            InitializeComponent();
        }
    }
}
