#pragma warning disable 1591

namespace RalmeMex.Pages
{
    public sealed partial class SponsorCard : global::Microsoft.UI.Xaml.Controls.UserControl
    {
        /// <summary>
        /// SponsorCard Constructor
        /// </summary>
        public SponsorCard()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets the headline, body, foot and optional countdown text.
        /// </summary>
        public void SetContent(string headline, string body, string foot, string? countdown = null)
        {
            HeadlineText!.Text = headline;
            BodyText!.Text = body;
            FootText!.Text = foot;
            CountdownText!.Text = countdown ?? string.Empty;
            CountdownText.Visibility = string.IsNullOrWhiteSpace(countdown)
                ? global::Microsoft.UI.Xaml.Visibility.Collapsed
                : global::Microsoft.UI.Xaml.Visibility.Visible;
        }

        /// <summary>
        /// Updates only the countdown text.
        /// </summary>
        public void SetCountdown(string text)
        {
            CountdownText!.Text = text;
        }
    }
}

#pragma warning restore 1591
