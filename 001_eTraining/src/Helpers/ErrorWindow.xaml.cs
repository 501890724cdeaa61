/*
 * Shows a warning window whose message comes from the TextVarovani dependency property and which
 * can only be dismissed through its button. On load the message is copied into tbTextVarovani, so
 * callers must set TextVarovani before the window is shown. When the native window is created, the
 * system menu style is removed from the title bar.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace eTraining.Helpers
{
    public partial class ErrorWindow
    {
        public static readonly DependencyProperty OKProperty = DependencyProperty.Register("OK", typeof(bool), typeof(ErrorWindow));
        public static readonly DependencyProperty TextVarovaniProperty = DependencyProperty.Register("TextVarovani", typeof(string), typeof(ErrorWindow));

        public bool OK
        {
            get
            { return (bool)GetValue(OKProperty); }
            set
            { SetValue(OKProperty, value); }
        }
        public string TextVarovani
        {
            get
            { return (string)GetValue(TextVarovaniProperty); }
            set
            { SetValue(TextVarovaniProperty, value); }
        }
        const int GWL_STYLE = -16;
        const uint WS_SYSMENU = 0x80000;
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        static extern uint GetWindowLong(IntPtr hWnd, int nIndex);


        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        protected override void OnSourceInitialized(EventArgs e)
        {
            IntPtr Handle = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU hides the title-bar system menu and close button. This runs here
            // because the window handle exists only once the source is initialized.
            SetWindowLong(Handle, GWL_STYLE, GetWindowLong(Handle, GWL_STYLE) & ~WS_SYSMENU);
            base.OnSourceInitialized(e);
        }

        public ErrorWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The message is copied once, so later changes to TextVarovani do not update the text.
            tbTextVarovani.Text = TextVarovani;
        }

        private void btnRozumim_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

    }

}
