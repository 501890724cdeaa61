/*
 * Code-behind of a user control with no logic of its own: the constructor only loads the
 * XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace KompetencniMatice.Views.AdministraceView
{
    /// <summary>
    /// Interaction logic for AdministraceUzivatelu.xaml
    /// </summary>
    public partial class AdministraceUzivatelu : UserControl
    {
        public AdministraceUzivatelu()
        {
            InitializeComponent();
        }
    }
}
