using System.Windows.Controls;

namespace Nabidka.Views.AdministraceView
{
    /// <summary>
    /// Page of AdministraceDuvoduViewModel (the DataContext): the list of reasons of offers and requests and its form.
    /// </summary>
    public partial class AdministraceDuvoduView : UserControl
    {
        public AdministraceDuvoduView()
        {
            InitializeComponent();
        }
    }
}
