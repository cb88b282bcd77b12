#pragma warning disable 1591

namespace RalmeMex.Pages
{
    /// <summary>
    /// Sponsor support dialog.
    /// </summary>
    public sealed partial class SponsorDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog
    {
        /// <summary>
        /// SponsorDialog Constructor
        /// </summary>
        public SponsorDialog(int launchCount)
        {
            this.InitializeComponent();
            RalmeMex.Models.Helper.DialogPresentation.Configure(this, ContentViewport, 420d, 560d);

            this.Title = RalmeMex.Models.Lang.SponsorDialog_Title;
            HeadlineText!.Text = string.Format(RalmeMex.Models.Lang.SponsorDialog_Headline, launchCount);
        }
    }
}

#pragma warning restore 1591
