using System.Windows.Controls;

namespace KompetencniMatice.Views.ZamView
{
    /// <summary>
    /// Interaction logic for ZadaniZamView.xaml
    /// </summary>
    public partial class ZadaniZamView : UserControl
    {
        public ZadaniZamView()
        {
            InitializeComponent();
        }
    }
}
