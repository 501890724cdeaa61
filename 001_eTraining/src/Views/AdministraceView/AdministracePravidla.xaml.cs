/*
 * WPF user control; all content comes from its XAML markup.
 */
using System.Windows.Controls;

namespace eTraining.Views.AdministraceView
{
    /// <summary>
    /// Interaction logic for AdministracePravidla.xaml
    /// </summary>
    public partial class AdministracePravidla : UserControl
    {
        public AdministracePravidla()
        {
            // Loads the markup that defines this control's elements and bindings.
            InitializeComponent();
        }
    }
}
