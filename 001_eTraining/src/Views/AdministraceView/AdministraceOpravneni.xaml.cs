/*
 * WPF user control whose code-behind only loads its XAML markup.
 */
using System.Windows.Controls;

namespace eTraining.Views.AdministraceView
{
    /// <summary>
    /// Interaction logic for AdministraceOpravneni.xaml
    /// </summary>
    public partial class AdministraceOpravneni : UserControl
    {
        public AdministraceOpravneni()
        {
            // Builds the control from XAML; named elements are null before this.
            InitializeComponent();
        }
    }
}
