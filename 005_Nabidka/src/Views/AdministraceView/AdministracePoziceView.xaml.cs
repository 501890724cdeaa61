using System.Windows.Controls;

namespace Nabidka.Views.AdministraceView
{
    /// <summary>
    /// Page of AdministracePoziceViewModel (the DataContext): the list of positions and its form.
    /// </summary>
    public partial class AdministracePoziceView : UserControl
    {
        public AdministracePoziceView()
        {
            InitializeComponent();
        }
    }
}
