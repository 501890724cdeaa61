using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace eTraining.Controller
{
    /// <summary>
    /// Prints a grid on one page through the print dialog.
    /// </summary>
    public static class TiskGrid
    {
        /// <summary>
        /// vyskaStranky is the page height in pixels (1123 is A4 at 96 dpi); a taller grid is scaled
        /// down to fit it. Nothing is printed when the user cancels the dialog.
        /// </summary>
        public static void Tisk(Grid grid, string popis, int vyskaStranky)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() != true)
                return;

            Transform puvodni = grid.LayoutTransform;
            double meritko = grid.ActualHeight > vyskaStranky ? vyskaStranky / grid.ActualHeight : 1;
            grid.LayoutTransform = new ScaleTransform(meritko, meritko);
            Size stranka = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
            grid.Measure(stranka);
            grid.Arrange(new Rect(new Point(0, 0), grid.DesiredSize));
            printDialog.PrintVisual(grid, popis);

            grid.LayoutTransform = puvodni;
        }
    }
}
