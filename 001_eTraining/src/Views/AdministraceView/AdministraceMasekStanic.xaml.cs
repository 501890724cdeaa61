using System.Windows.Controls;

namespace eTraining.Views.AdministraceView
{
    /// <summary>
    /// Interaction logic for AdministraceMasekStanic.xaml
    /// </summary>
    public partial class AdministraceMasekStanic : UserControl
    {
        public AdministraceMasekStanic()
        {
            // Fields like lvMasky and SeznamMasek are null until this loads the XAML.
            InitializeComponent();
        }
    }
}
