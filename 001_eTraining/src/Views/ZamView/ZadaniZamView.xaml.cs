using System.Windows.Controls;

namespace eTraining.Views.ZamView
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
