using System.Windows.Controls;

namespace Nabidka.Views.NabidkaView
{
    /// <summary>
    /// Interaction logic for ManazerInzeratuView.xaml
    /// </summary>
    public partial class ManazerInzeratuView : UserControl
    {
        public ManazerInzeratuView()
        {
            InitializeComponent();
        }
    }
}
