using System.Windows;

namespace KompetencniMatice.DialogWindows
{
    /// <summary>
    /// Offer of one employee on the board; NabidkaZamViewModel is its DataContext and closes it when
    /// the offer is saved. Zrušit (IsCancel) closes it without saving.
    /// </summary>
    public partial class NabidkaZam : Window
    {
        public NabidkaZam()
        {
            InitializeComponent();
        }
    }
}
