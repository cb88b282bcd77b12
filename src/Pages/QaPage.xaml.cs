namespace RalmeMex.Pages
{
    /// <summary>
    /// 问答与新手指南页面（主题跟随整体应用设计，无专属配色）。
    /// </summary>
    public sealed partial class QaPage : global::Microsoft.UI.Xaml.Controls.Page
    {
        public System.Collections.ObjectModel.ObservableCollection<RalmeMex.Models.QaGroup> Groups { get; } = new System.Collections.ObjectModel.ObservableCollection<RalmeMex.Models.QaGroup>();
        public QaPage()

        {

            this.InitializeComponent();
            ApplyFilter(string.Empty);
        }

        private void SearchBox_TextChanged(object sender, Microsoft.UI.Xaml.Controls.TextChangedEventArgs e)
        {
            ApplyFilter(SearchBox.Text);
        }

        /// <summary>
        /// 按关键词过滤问答分组，并刷新界面显示。
        /// </summary>
        private void ApplyFilter(string keyword)
        {
            Groups.Clear();
            foreach (Models.QaGroup group in Models.QaContent.Filter(keyword))
            {
                Groups.Add(group);
            }

            bool hasResult = Groups.Count > 0;
            EmptyHint.Visibility = hasResult ? Microsoft.UI.Xaml.Visibility.Collapsed : Microsoft.UI.Xaml.Visibility.Visible;
            GroupList.Visibility = hasResult ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;

            // 搜索为空时不显示匹配数量；有关键词时显示匹配条目总数
            string keywordTrim = keyword?.Trim() ?? string.Empty;
            if (keywordTrim.Length == 0)
            {
                ResultHint.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
            }
            else
            {
                int totalCount = 0;
                foreach (Models.QaGroup group in Groups)
                {
                    totalCount += group.Items.Count;
                }

                ResultHint.Text = string.Format(Models.Lang.QaPage_ResultHint, totalCount);
                ResultHint.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
            }
        }
    }
}
