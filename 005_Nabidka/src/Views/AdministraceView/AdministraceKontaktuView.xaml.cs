using System.Windows.Controls;

namespace Nabidka.Views.AdministraceView
{
    /// <summary>
    /// Page of AdministraceKontaktuViewModel (the DataContext): the list of contact persons and their form.
    /// </summary>
    public partial class AdministraceKontaktuView : UserControl
    {
        public AdministraceKontaktuView()
        {
            InitializeComponent();
        }
    }
}
