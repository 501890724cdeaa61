/*
 * WPF user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace eTraining.Views.AdministraceView
{
    /// <summary>
    /// Interaction logic for AdministracePrvniDen.xaml
    /// </summary>
    public partial class AdministracePrvniDen : UserControl
    {
        public AdministracePrvniDen()
        {
            // Elements declared in the XAML exist only after this call.
            InitializeComponent();
        }
    }
}
