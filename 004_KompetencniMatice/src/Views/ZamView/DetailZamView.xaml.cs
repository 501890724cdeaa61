using System.Windows.Controls;

namespace KompetencniMatice.Views.ZamView
{
    /// <summary>
    /// Interaction logic for DetailZamView.xaml
    /// </summary>
    public partial class DetailZamView : UserControl
    {
        public DetailZamView()
        {
            InitializeComponent();
        }
    }
}
