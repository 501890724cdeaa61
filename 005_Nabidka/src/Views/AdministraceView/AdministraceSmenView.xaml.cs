using System.Windows.Controls;

namespace Nabidka.Views.AdministraceView
{
    /// <summary>
    /// Page of AdministraceSmenViewModel (the DataContext): the list of shift models and its form.
    /// </summary>
    public partial class AdministraceSmenView : UserControl
    {
        public AdministraceSmenView()
        {
            InitializeComponent();
        }
    }
}
