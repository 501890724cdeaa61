/*
 * Hosts the dashboard and three module panels, each driven by its own view model created together
 * with the window. Loaded hands each view model to its panel as DataContext. The module buttons
 * write the department selected in lvUseky to the module settings, ask the view model to load with
 * NactiData, and only then show the panel and its UserControl children.
 */
using eTraining.Commands;
using eTraining.Helpers;
using eTraining.Models;
using eTraining.Properties;
using eTraining.ViewModels;
using Alsadex.Helpers;
using Alsadex.Models;
using Alsadex.Properties;
using Alsadex.ViewModels;
using KompetencniMatice.ViewModels;
using Nabidka.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Alsadex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// These are field initializers, so they run before InitializeComponent and last as long as
        /// the window. Reopening a panel reloads the same instance rather than building a new one.
        /// </summary>
        eTraining.ViewModels.MainWindowViewModel eTrainingDatacontext = new eTraining.ViewModels.MainWindowViewModel();
        KompetencniMatice.ViewModels.MainWindowViewModel maticeDatacontext = new KompetencniMatice.ViewModels.MainWindowViewModel();
        Nabidka.ViewModels.MainWindowViewModel nabidkaDatacontext = new Nabidka.ViewModels.MainWindowViewModel();
        Alsadex.ViewModels.MainWindowViewModel dashboardDatacontext = new Alsadex.ViewModels.MainWindowViewModel();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing happens while no department is selected in lvUseky. The selected one's id is
        /// written to the module's own settings before NactiData runs, so it is already in place
        /// when the module loads. The competence
        /// matrix writes it to eTraining's too, whose checklist a new employee's first questions come from.
        /// </summary>
        private void btnKompetencniMatice_Click(object sender, RoutedEventArgs e)
        {
            if (lvUseky.SelectedItem == null) return;
            KompetencniMatice.Properties.Settings.Default.idUseku = (lvUseky.SelectedItem as Usek).id;
            eTraining.Properties.Settings.Default.idUseku = (lvUseky.SelectedItem as Usek).id;

            maticeDatacontext.NactiData();           
            this.KompetencniMaticeWindow.Visibility = System.Windows.Visibility.Visible;
            // The panel's UserControl children are switched to Visible as well, because making
            // only the panel visible would leave hidden children hidden.
            KompetencniMaticeWindow.Children.OfType<UserControl>().ToList().ForEach(x => x.Visibility = Visibility.Visible);
        }

        /// <summary>
        /// Same order as the competence matrix button: the department id goes into eTraining's
        /// settings first, because NactiData runs afterwards, and the panel becomes visible only
        /// once loading returns.
        /// </summary>
        private void btnTraining_Click(object sender, RoutedEventArgs e)
        {
            if (lvUseky.SelectedItem == null) return;
            eTraining.Properties.Settings.Default.idUseku = (lvUseky.SelectedItem as Usek).id;

            eTrainingDatacontext.NactiData();       
            this.TrainingWindow.Visibility = System.Windows.Visibility.Visible;
            TrainingWindow.Children.OfType<UserControl>().ToList().ForEach(x => x.Visibility = Visibility.Visible);
        }

        /// <summary>
        /// This button needs no department, so it loads and shows its panel even when nothing is
        /// selected in lvUseky.
        /// </summary>
        private void btnNabidka_Click(object sender, RoutedEventArgs e)
        {
            nabidkaDatacontext.NactiData();
            this.NabidkaWindow.Visibility = Visibility.Visible;
            NabidkaWindow.Children.OfType<UserControl>().ToList().ForEach(x => x.Visibility = Visibility.Visible);
        }

        private void BtnZavritApl_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The DataContexts are assigned here rather than in the constructor, so the panels have
        /// none until Loaded fires.
        /// </summary>
        private void mainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //načteni do datacontextu;
            this.DataContext = dashboardDatacontext;

            KompetencniMaticeWindow.DataContext = maticeDatacontext;

            this.NabidkaWindow.DataContext = nabidkaDatacontext;

            TrainingWindow.DataContext = eTrainingDatacontext;
        }
    }
}
