using System.Windows.Controls;

namespace eTraining.Views.AdministraceView
{
    /// <summary>
    /// Administration page: the four administration views in tabs.
    /// </summary>
    public partial class AdministraceView : UserControl
    {
        public AdministraceView()
        {
            InitializeComponent();
        }
    }
}
