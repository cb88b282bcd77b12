/*
 * A page whose back button sends the main window to its home view.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace RalmeMex.Pages.SettingPages
{
    public sealed partial class EasterEggPage : Page
    {
        public EasterEggPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If App.MainWindow is not a MainWindow, the cast yields null and nothing happens.
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            (App.MainWindow as MainWindow)?.NavigateToHome();
        }
    }
}
