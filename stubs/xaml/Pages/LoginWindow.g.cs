// Stands in for the XAML compiler's output where that compiler can't run.
#nullable disable

namespace RalmeMex.Pages
{
    partial class LoginWindow : global::RalmeMex.Frameworks.WindowEx
    {
        private global::Microsoft.UI.Xaml.Controls.TextBlock HeaderText;
        private global::Microsoft.UI.Xaml.Controls.InfoBar MessageBar;
        private global::Microsoft.UI.Xaml.Controls.StackPanel SignInPanel;
        private global::Microsoft.UI.Xaml.Controls.StackPanel AccountPanel;
        private global::Microsoft.UI.Xaml.Controls.TextBox LoginBox;
        private global::Microsoft.UI.Xaml.Controls.PasswordBox PasswordInput;
        private global::Microsoft.UI.Xaml.Controls.CheckBox RememberBox;
        private global::Microsoft.UI.Xaml.Controls.Button SignInButton;
        private global::Microsoft.UI.Xaml.Controls.StackPanel SignUpPanel;
        private global::Microsoft.UI.Xaml.Controls.TextBox SignUpLoginBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox SignUpEmailBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox SignUpCodeBox;
        private global::Microsoft.UI.Xaml.Controls.Button SignUpCodeButton;
        private global::Microsoft.UI.Xaml.Controls.PasswordBox SignUpPasswordInput;
        private global::Microsoft.UI.Xaml.Controls.CheckBox AgreeBox;
        private global::Microsoft.UI.Xaml.Controls.Button SignUpButton;
        private global::Microsoft.UI.Xaml.Controls.StackPanel ResetPanel;
        private global::Microsoft.UI.Xaml.Controls.TextBox ResetEmailBox;
        private global::Microsoft.UI.Xaml.Controls.TextBox ResetCodeBox;
        private global::Microsoft.UI.Xaml.Controls.Button ResetCodeButton;
        private global::Microsoft.UI.Xaml.Controls.PasswordBox ResetPasswordInput;
        private global::Microsoft.UI.Xaml.Controls.Button ResetButton;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;

            global::System.Uri resourceLocator = new global::System.Uri("ms-appx:///Pages/LoginWindow.xaml");
            global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
        }
    }
}
