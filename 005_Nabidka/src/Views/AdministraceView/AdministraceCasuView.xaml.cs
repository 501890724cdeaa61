using System.Windows.Controls;

namespace Nabidka.Views.AdministraceView
{
    /// <summary>
    /// Page of AdministraceCasuViewModel (the DataContext): the list of times and its form.
    /// </summary>
    public partial class AdministraceCasuView : UserControl
    {
        public AdministraceCasuView()
        {
            InitializeComponent();
        }
    }
}
