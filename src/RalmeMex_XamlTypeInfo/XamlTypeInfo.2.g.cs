#pragma warning disable 1591

namespace RalmeMex.RalmeMex_XamlTypeInfo
{
    partial class XamlTypeInfoProvider
    {
        private global::Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;
            switch (longMemberName)
            {
                case @"Microsoft.UI.Xaml.Controls.XamlControlsResources.UseCompactResources":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.XamlControlsResources");
                        xamlMember = new XamlMember(this,"UseCompactResources","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_0_XamlControlsResources_UseCompactResources;
                        xamlMember.Setter = set_0_XamlControlsResources_UseCompactResources;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Media.AcrylicBrush.TintColor":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                        xamlMember = new XamlMember(this,"TintColor","Windows.UI.Color");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_1_AcrylicBrush_TintColor;
                        xamlMember.Setter = set_1_AcrylicBrush_TintColor;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Media.AcrylicBrush.TintOpacity":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                        xamlMember = new XamlMember(this,"TintOpacity","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_2_AcrylicBrush_TintOpacity;
                        xamlMember.Setter = set_2_AcrylicBrush_TintOpacity;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Media.AcrylicBrush.AlwaysUseFallback":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                        xamlMember = new XamlMember(this,"AlwaysUseFallback","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_3_AcrylicBrush_AlwaysUseFallback;
                        xamlMember.Setter = set_3_AcrylicBrush_AlwaysUseFallback;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Media.AcrylicBrush.TintLuminosityOpacity":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                        xamlMember = new XamlMember(this,"TintLuminosityOpacity","System.Nullable`1<Double>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_4_AcrylicBrush_TintLuminosityOpacity;
                        xamlMember.Setter = set_4_AcrylicBrush_TintLuminosityOpacity;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Media.AcrylicBrush.TintTransitionDuration":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Media.AcrylicBrush");
                        xamlMember = new XamlMember(this,"TintTransitionDuration","TimeSpan");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_5_AcrylicBrush_TintTransitionDuration;
                        xamlMember.Setter = set_5_AcrylicBrush_TintTransitionDuration;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Thickness.Left":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Thickness");
                        xamlMember = new XamlMember(this,"Left","Double");
                        xamlMember.Getter = get_6_Thickness_Left;
                        xamlMember.Setter = set_6_Thickness_Left;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Thickness.Top":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Thickness");
                        xamlMember = new XamlMember(this,"Top","Double");
                        xamlMember.Getter = get_7_Thickness_Top;
                        xamlMember.Setter = set_7_Thickness_Top;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Thickness.Right":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Thickness");
                        xamlMember = new XamlMember(this,"Right","Double");
                        xamlMember.Getter = get_8_Thickness_Right;
                        xamlMember.Setter = set_8_Thickness_Right;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Thickness.Bottom":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Thickness");
                        xamlMember = new XamlMember(this,"Bottom","Double");
                        xamlMember.Getter = get_9_Thickness_Bottom;
                        xamlMember.Setter = set_9_Thickness_Bottom;
                    }
                    break;
                case @"RalmeMex.Frameworks.WindowEx.WindowHandle":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Frameworks.WindowEx");
                        xamlMember = new XamlMember(this,"WindowHandle","System.IntPtr");
                        xamlMember.Getter = get_10_WindowEx_WindowHandle;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Frameworks.WindowEx.UIScale":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Frameworks.WindowEx");
                        xamlMember = new XamlMember(this,"UIScale","Double");
                        xamlMember.Getter = get_11_WindowEx_UIScale;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.PaneDisplayMode":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"PaneDisplayMode","Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_12_NavigationView_PaneDisplayMode;
                        xamlMember.Setter = set_12_NavigationView_PaneDisplayMode;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.CompactPaneLength":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"CompactPaneLength","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_13_NavigationView_CompactPaneLength;
                        xamlMember.Setter = set_13_NavigationView_CompactPaneLength;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.IsBackButtonVisible":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"IsBackButtonVisible","Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_14_NavigationView_IsBackButtonVisible;
                        xamlMember.Setter = set_14_NavigationView_IsBackButtonVisible;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.IsPaneToggleButtonVisible":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"IsPaneToggleButtonVisible","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_15_NavigationView_IsPaneToggleButtonVisible;
                        xamlMember.Setter = set_15_NavigationView_IsPaneToggleButtonVisible;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.PaneCustomContent":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"PaneCustomContent","Microsoft.UI.Xaml.UIElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_16_NavigationView_PaneCustomContent;
                        xamlMember.Setter = set_16_NavigationView_PaneCustomContent;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.MenuItems":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"MenuItems","System.Collections.Generic.IList`1<Object>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_17_NavigationView_MenuItems;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.AlwaysShowHeader":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"AlwaysShowHeader","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_18_NavigationView_AlwaysShowHeader;
                        xamlMember.Setter = set_18_NavigationView_AlwaysShowHeader;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.AutoSuggestBox":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"AutoSuggestBox","Microsoft.UI.Xaml.Controls.AutoSuggestBox");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_19_NavigationView_AutoSuggestBox;
                        xamlMember.Setter = set_19_NavigationView_AutoSuggestBox;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.CompactModeThresholdWidth":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"CompactModeThresholdWidth","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_20_NavigationView_CompactModeThresholdWidth;
                        xamlMember.Setter = set_20_NavigationView_CompactModeThresholdWidth;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.ContentOverlay":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"ContentOverlay","Microsoft.UI.Xaml.UIElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_21_NavigationView_ContentOverlay;
                        xamlMember.Setter = set_21_NavigationView_ContentOverlay;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.DisplayMode":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"DisplayMode","Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_22_NavigationView_DisplayMode;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.ExpandedModeThresholdWidth":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"ExpandedModeThresholdWidth","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_23_NavigationView_ExpandedModeThresholdWidth;
                        xamlMember.Setter = set_23_NavigationView_ExpandedModeThresholdWidth;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.FooterMenuItems":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"FooterMenuItems","System.Collections.Generic.IList`1<Object>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_24_NavigationView_FooterMenuItems;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.FooterMenuItemsSource":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"FooterMenuItemsSource","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_25_NavigationView_FooterMenuItemsSource;
                        xamlMember.Setter = set_25_NavigationView_FooterMenuItemsSource;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.Header":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"Header","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_26_NavigationView_Header;
                        xamlMember.Setter = set_26_NavigationView_Header;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.HeaderTemplate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"HeaderTemplate","Microsoft.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_27_NavigationView_HeaderTemplate;
                        xamlMember.Setter = set_27_NavigationView_HeaderTemplate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.IsBackEnabled":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"IsBackEnabled","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_28_NavigationView_IsBackEnabled;
                        xamlMember.Setter = set_28_NavigationView_IsBackEnabled;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.IsPaneOpen":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"IsPaneOpen","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_29_NavigationView_IsPaneOpen;
                        xamlMember.Setter = set_29_NavigationView_IsPaneOpen;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.IsPaneVisible":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"IsPaneVisible","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_30_NavigationView_IsPaneVisible;
                        xamlMember.Setter = set_30_NavigationView_IsPaneVisible;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.IsSettingsVisible":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"IsSettingsVisible","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_31_NavigationView_IsSettingsVisible;
                        xamlMember.Setter = set_31_NavigationView_IsSettingsVisible;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.IsTitleBarAutoPaddingEnabled":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"IsTitleBarAutoPaddingEnabled","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_32_NavigationView_IsTitleBarAutoPaddingEnabled;
                        xamlMember.Setter = set_32_NavigationView_IsTitleBarAutoPaddingEnabled;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.MenuItemContainerStyle":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"MenuItemContainerStyle","Microsoft.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_33_NavigationView_MenuItemContainerStyle;
                        xamlMember.Setter = set_33_NavigationView_MenuItemContainerStyle;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.MenuItemContainerStyleSelector":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"MenuItemContainerStyleSelector","Microsoft.UI.Xaml.Controls.StyleSelector");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_34_NavigationView_MenuItemContainerStyleSelector;
                        xamlMember.Setter = set_34_NavigationView_MenuItemContainerStyleSelector;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.MenuItemTemplate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"MenuItemTemplate","Microsoft.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_35_NavigationView_MenuItemTemplate;
                        xamlMember.Setter = set_35_NavigationView_MenuItemTemplate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.MenuItemTemplateSelector":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"MenuItemTemplateSelector","Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_36_NavigationView_MenuItemTemplateSelector;
                        xamlMember.Setter = set_36_NavigationView_MenuItemTemplateSelector;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.MenuItemsSource":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"MenuItemsSource","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_37_NavigationView_MenuItemsSource;
                        xamlMember.Setter = set_37_NavigationView_MenuItemsSource;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.OpenPaneLength":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"OpenPaneLength","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_38_NavigationView_OpenPaneLength;
                        xamlMember.Setter = set_38_NavigationView_OpenPaneLength;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.OverflowLabelMode":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"OverflowLabelMode","Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_39_NavigationView_OverflowLabelMode;
                        xamlMember.Setter = set_39_NavigationView_OverflowLabelMode;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.PaneFooter":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"PaneFooter","Microsoft.UI.Xaml.UIElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_40_NavigationView_PaneFooter;
                        xamlMember.Setter = set_40_NavigationView_PaneFooter;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.PaneHeader":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"PaneHeader","Microsoft.UI.Xaml.UIElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_41_NavigationView_PaneHeader;
                        xamlMember.Setter = set_41_NavigationView_PaneHeader;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.PaneTitle":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"PaneTitle","String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_42_NavigationView_PaneTitle;
                        xamlMember.Setter = set_42_NavigationView_PaneTitle;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.PaneToggleButtonStyle":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"PaneToggleButtonStyle","Microsoft.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_43_NavigationView_PaneToggleButtonStyle;
                        xamlMember.Setter = set_43_NavigationView_PaneToggleButtonStyle;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.SelectedItem":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"SelectedItem","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_44_NavigationView_SelectedItem;
                        xamlMember.Setter = set_44_NavigationView_SelectedItem;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.SelectionFollowsFocus":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"SelectionFollowsFocus","Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_45_NavigationView_SelectionFollowsFocus;
                        xamlMember.Setter = set_45_NavigationView_SelectionFollowsFocus;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.SettingsItem":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"SettingsItem","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_46_NavigationView_SettingsItem;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.ShoulderNavigationEnabled":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"ShoulderNavigationEnabled","Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_47_NavigationView_ShoulderNavigationEnabled;
                        xamlMember.Setter = set_47_NavigationView_ShoulderNavigationEnabled;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationView.TemplateSettings":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationView");
                        xamlMember = new XamlMember(this,"TemplateSettings","Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_48_NavigationView_TemplateSettings;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItemBase.IsSelected":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItemBase");
                        xamlMember = new XamlMember(this,"IsSelected","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_49_NavigationViewItemBase_IsSelected;
                        xamlMember.Setter = set_49_NavigationViewItemBase_IsSelected;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.Icon":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"Icon","Microsoft.UI.Xaml.Controls.IconElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_50_NavigationViewItem_Icon;
                        xamlMember.Setter = set_50_NavigationViewItem_Icon;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.SelectsOnInvoked":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"SelectsOnInvoked","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_51_NavigationViewItem_SelectsOnInvoked;
                        xamlMember.Setter = set_51_NavigationViewItem_SelectsOnInvoked;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.CompactPaneLength":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"CompactPaneLength","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_52_NavigationViewItem_CompactPaneLength;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.HasUnrealizedChildren":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"HasUnrealizedChildren","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_53_NavigationViewItem_HasUnrealizedChildren;
                        xamlMember.Setter = set_53_NavigationViewItem_HasUnrealizedChildren;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.InfoBadge":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"InfoBadge","Microsoft.UI.Xaml.Controls.InfoBadge");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_54_NavigationViewItem_InfoBadge;
                        xamlMember.Setter = set_54_NavigationViewItem_InfoBadge;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.IsChildSelected":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"IsChildSelected","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_55_NavigationViewItem_IsChildSelected;
                        xamlMember.Setter = set_55_NavigationViewItem_IsChildSelected;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.IsExpanded":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"IsExpanded","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_56_NavigationViewItem_IsExpanded;
                        xamlMember.Setter = set_56_NavigationViewItem_IsExpanded;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.MenuItems":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"MenuItems","System.Collections.Generic.IList`1<Object>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_57_NavigationViewItem_MenuItems;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NavigationViewItem.MenuItemsSource":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NavigationViewItem");
                        xamlMember = new XamlMember(this,"MenuItemsSource","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_58_NavigationViewItem_MenuItemsSource;
                        xamlMember.Setter = set_58_NavigationViewItem_MenuItemsSource;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressBar.IsIndeterminate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressBar");
                        xamlMember = new XamlMember(this,"IsIndeterminate","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_59_ProgressBar_IsIndeterminate;
                        xamlMember.Setter = set_59_ProgressBar_IsIndeterminate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressBar.ShowError":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressBar");
                        xamlMember = new XamlMember(this,"ShowError","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_60_ProgressBar_ShowError;
                        xamlMember.Setter = set_60_ProgressBar_ShowError;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressBar.ShowPaused":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressBar");
                        xamlMember = new XamlMember(this,"ShowPaused","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_61_ProgressBar_ShowPaused;
                        xamlMember.Setter = set_61_ProgressBar_ShowPaused;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressBar.TemplateSettings":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressBar");
                        xamlMember = new XamlMember(this,"TemplateSettings","Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings");
                        xamlMember.Getter = get_62_ProgressBar_TemplateSettings;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.Expander.Header":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.Expander");
                        xamlMember = new XamlMember(this,"Header","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_63_Expander_Header;
                        xamlMember.Setter = set_63_Expander_Header;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.Expander.ExpandDirection":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.Expander");
                        xamlMember = new XamlMember(this,"ExpandDirection","Microsoft.UI.Xaml.Controls.ExpandDirection");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_64_Expander_ExpandDirection;
                        xamlMember.Setter = set_64_Expander_ExpandDirection;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.Expander.HeaderTemplate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.Expander");
                        xamlMember = new XamlMember(this,"HeaderTemplate","Microsoft.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_65_Expander_HeaderTemplate;
                        xamlMember.Setter = set_65_Expander_HeaderTemplate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.Expander.HeaderTemplateSelector":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.Expander");
                        xamlMember = new XamlMember(this,"HeaderTemplateSelector","Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_66_Expander_HeaderTemplateSelector;
                        xamlMember.Setter = set_66_Expander_HeaderTemplateSelector;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.Expander.IsExpanded":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.Expander");
                        xamlMember = new XamlMember(this,"IsExpanded","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_67_Expander_IsExpanded;
                        xamlMember.Setter = set_67_Expander_IsExpanded;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.Expander.TemplateSettings":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.Expander");
                        xamlMember = new XamlMember(this,"TemplateSettings","Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings");
                        xamlMember.Getter = get_68_Expander_TemplateSettings;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.Content":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"Content","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_69_InfoBar_Content;
                        xamlMember.Setter = set_69_InfoBar_Content;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.IsOpen":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"IsOpen","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_70_InfoBar_IsOpen;
                        xamlMember.Setter = set_70_InfoBar_IsOpen;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.IsClosable":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"IsClosable","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_71_InfoBar_IsClosable;
                        xamlMember.Setter = set_71_InfoBar_IsClosable;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.Severity":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"Severity","Microsoft.UI.Xaml.Controls.InfoBarSeverity");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_72_InfoBar_Severity;
                        xamlMember.Setter = set_72_InfoBar_Severity;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.Title":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"Title","String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_73_InfoBar_Title;
                        xamlMember.Setter = set_73_InfoBar_Title;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.Message":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"Message","String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_74_InfoBar_Message;
                        xamlMember.Setter = set_74_InfoBar_Message;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.ActionButton":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"ActionButton","Microsoft.UI.Xaml.Controls.Primitives.ButtonBase");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_75_InfoBar_ActionButton;
                        xamlMember.Setter = set_75_InfoBar_ActionButton;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommand":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"CloseButtonCommand","System.Windows.Input.ICommand");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_76_InfoBar_CloseButtonCommand;
                        xamlMember.Setter = set_76_InfoBar_CloseButtonCommand;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommandParameter":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"CloseButtonCommandParameter","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_77_InfoBar_CloseButtonCommandParameter;
                        xamlMember.Setter = set_77_InfoBar_CloseButtonCommandParameter;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonStyle":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"CloseButtonStyle","Microsoft.UI.Xaml.Style");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_78_InfoBar_CloseButtonStyle;
                        xamlMember.Setter = set_78_InfoBar_CloseButtonStyle;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.ContentTemplate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"ContentTemplate","Microsoft.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_79_InfoBar_ContentTemplate;
                        xamlMember.Setter = set_79_InfoBar_ContentTemplate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.IconSource":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"IconSource","Microsoft.UI.Xaml.Controls.IconSource");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_80_InfoBar_IconSource;
                        xamlMember.Setter = set_80_InfoBar_IconSource;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.IsIconVisible":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"IsIconVisible","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_81_InfoBar_IsIconVisible;
                        xamlMember.Setter = set_81_InfoBar_IsIconVisible;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.InfoBar.TemplateSettings":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.InfoBar");
                        xamlMember = new XamlMember(this,"TemplateSettings","Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_82_InfoBar_TemplateSettings;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.Value":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"Value","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_83_NumberBox_Value;
                        xamlMember.Setter = set_83_NumberBox_Value;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.Minimum":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"Minimum","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_84_NumberBox_Minimum;
                        xamlMember.Setter = set_84_NumberBox_Minimum;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.Maximum":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"Maximum","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_85_NumberBox_Maximum;
                        xamlMember.Setter = set_85_NumberBox_Maximum;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.SmallChange":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"SmallChange","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_86_NumberBox_SmallChange;
                        xamlMember.Setter = set_86_NumberBox_SmallChange;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.AcceptsExpression":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"AcceptsExpression","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_87_NumberBox_AcceptsExpression;
                        xamlMember.Setter = set_87_NumberBox_AcceptsExpression;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.Description":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"Description","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_88_NumberBox_Description;
                        xamlMember.Setter = set_88_NumberBox_Description;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.Header":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"Header","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_89_NumberBox_Header;
                        xamlMember.Setter = set_89_NumberBox_Header;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.HeaderTemplate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"HeaderTemplate","Microsoft.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_90_NumberBox_HeaderTemplate;
                        xamlMember.Setter = set_90_NumberBox_HeaderTemplate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.IsWrapEnabled":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"IsWrapEnabled","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_91_NumberBox_IsWrapEnabled;
                        xamlMember.Setter = set_91_NumberBox_IsWrapEnabled;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.LargeChange":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"LargeChange","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_92_NumberBox_LargeChange;
                        xamlMember.Setter = set_92_NumberBox_LargeChange;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.NumberFormatter":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"NumberFormatter","Windows.Globalization.NumberFormatting.INumberFormatter2");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_93_NumberBox_NumberFormatter;
                        xamlMember.Setter = set_93_NumberBox_NumberFormatter;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.PlaceholderText":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"PlaceholderText","String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_94_NumberBox_PlaceholderText;
                        xamlMember.Setter = set_94_NumberBox_PlaceholderText;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.PreventKeyboardDisplayOnProgrammaticFocus":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"PreventKeyboardDisplayOnProgrammaticFocus","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_95_NumberBox_PreventKeyboardDisplayOnProgrammaticFocus;
                        xamlMember.Setter = set_95_NumberBox_PreventKeyboardDisplayOnProgrammaticFocus;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.SelectionFlyout":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"SelectionFlyout","Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_96_NumberBox_SelectionFlyout;
                        xamlMember.Setter = set_96_NumberBox_SelectionFlyout;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.SelectionHighlightColor":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"SelectionHighlightColor","Microsoft.UI.Xaml.Media.SolidColorBrush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_97_NumberBox_SelectionHighlightColor;
                        xamlMember.Setter = set_97_NumberBox_SelectionHighlightColor;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.SpinButtonPlacementMode":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"SpinButtonPlacementMode","Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_98_NumberBox_SpinButtonPlacementMode;
                        xamlMember.Setter = set_98_NumberBox_SpinButtonPlacementMode;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.Text":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"Text","String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_99_NumberBox_Text;
                        xamlMember.Setter = set_99_NumberBox_Text;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.TextReadingOrder":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"TextReadingOrder","Microsoft.UI.Xaml.TextReadingOrder");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_100_NumberBox_TextReadingOrder;
                        xamlMember.Setter = set_100_NumberBox_TextReadingOrder;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.NumberBox.ValidationMode":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.NumberBox");
                        xamlMember = new XamlMember(this,"ValidationMode","Microsoft.UI.Xaml.Controls.NumberBoxValidationMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_101_NumberBox_ValidationMode;
                        xamlMember.Setter = set_101_NumberBox_ValidationMode;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressRing.IsActive":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressRing");
                        xamlMember = new XamlMember(this,"IsActive","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_102_ProgressRing_IsActive;
                        xamlMember.Setter = set_102_ProgressRing_IsActive;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressRing.IsIndeterminate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressRing");
                        xamlMember = new XamlMember(this,"IsIndeterminate","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_103_ProgressRing_IsIndeterminate;
                        xamlMember.Setter = set_103_ProgressRing_IsIndeterminate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressRing.Maximum":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressRing");
                        xamlMember = new XamlMember(this,"Maximum","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_104_ProgressRing_Maximum;
                        xamlMember.Setter = set_104_ProgressRing_Maximum;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressRing.Minimum":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressRing");
                        xamlMember = new XamlMember(this,"Minimum","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_105_ProgressRing_Minimum;
                        xamlMember.Setter = set_105_ProgressRing_Minimum;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressRing.TemplateSettings":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressRing");
                        xamlMember = new XamlMember(this,"TemplateSettings","Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings");
                        xamlMember.Getter = get_106_ProgressRing_TemplateSettings;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ProgressRing.Value":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ProgressRing");
                        xamlMember = new XamlMember(this,"Value","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_107_ProgressRing_Value;
                        xamlMember.Setter = set_107_ProgressRing_Value;
                    }
                    break;
                case @"RalmeMex.Pages.ChangelogDialog.CurrentItems":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.ChangelogDialog");
                        xamlMember = new XamlMember(this,"CurrentItems","System.Collections.ObjectModel.ObservableCollection`1<String>");
                        xamlMember.Getter = get_108_ChangelogDialog_CurrentItems;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.ChangelogDialog.History":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.ChangelogDialog");
                        xamlMember = new XamlMember(this,"History","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Models.ChangelogHistoryEntry>");
                        xamlMember.Getter = get_109_ChangelogDialog_History;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.ChangelogHistoryEntry.VersionLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.ChangelogHistoryEntry");
                        xamlMember = new XamlMember(this,"VersionLabel","String");
                        xamlMember.Getter = get_110_ChangelogHistoryEntry_VersionLabel;
                        xamlMember.Setter = set_110_ChangelogHistoryEntry_VersionLabel;
                    }
                    break;
                case @"RalmeMex.Models.ChangelogHistoryEntry.Date":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.ChangelogHistoryEntry");
                        xamlMember = new XamlMember(this,"Date","String");
                        xamlMember.Getter = get_111_ChangelogHistoryEntry_Date;
                        xamlMember.Setter = set_111_ChangelogHistoryEntry_Date;
                    }
                    break;
                case @"RalmeMex.Models.ChangelogHistoryEntry.Items":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.ChangelogHistoryEntry");
                        xamlMember = new XamlMember(this,"Items","System.Collections.Generic.IReadOnlyList`1<String>");
                        xamlMember.Getter = get_112_ChangelogHistoryEntry_Items;
                        xamlMember.Setter = set_112_ChangelogHistoryEntry_Items;
                    }
                    break;
                case @"RalmeMex.Models.ChangelogHistoryEntry.Summary":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.ChangelogHistoryEntry");
                        xamlMember = new XamlMember(this,"Summary","String");
                        xamlMember.Getter = get_113_ChangelogHistoryEntry_Summary;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.ChangelogHistoryEntry.SourceLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.ChangelogHistoryEntry");
                        xamlMember = new XamlMember(this,"SourceLabel","String");
                        xamlMember.Getter = get_114_ChangelogHistoryEntry_SourceLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.Controls.BackgroundImagePositionControl.HorizontalOffset":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.Controls.BackgroundImagePositionControl");
                        xamlMember = new XamlMember(this,"HorizontalOffset","Int32");
                        xamlMember.Getter = get_115_BackgroundImagePositionControl_HorizontalOffset;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.Controls.BackgroundImagePositionControl.VerticalOffset":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.Controls.BackgroundImagePositionControl");
                        xamlMember = new XamlMember(this,"VerticalOffset","Int32");
                        xamlMember.Getter = get_116_BackgroundImagePositionControl_VerticalOffset;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.DownloadGameDialog.Confirmed":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.DownloadGameDialog");
                        xamlMember = new XamlMember(this,"Confirmed","Boolean");
                        xamlMember.Getter = get_117_DownloadGameDialog_Confirmed;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.DownloadGameDialog.InstallPath":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.DownloadGameDialog");
                        xamlMember = new XamlMember(this,"InstallPath","String");
                        xamlMember.Getter = get_118_DownloadGameDialog_InstallPath;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.DownloadGameDialog.GameVersion":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.DownloadGameDialog");
                        xamlMember = new XamlMember(this,"GameVersion","String");
                        xamlMember.Getter = get_119_DownloadGameDialog_GameVersion;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.DownloadGameDialog.Region":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.DownloadGameDialog");
                        xamlMember = new XamlMember(this,"Region","RalmeMex.Models.Enum.ServerRegionType");
                        xamlMember.Getter = get_120_DownloadGameDialog_Region;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.DownloadGameDialog.ResourceReady":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.DownloadGameDialog");
                        xamlMember = new XamlMember(this,"ResourceReady","Boolean");
                        xamlMember.Getter = get_121_DownloadGameDialog_ResourceReady;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.DownloadGameDialog.ResolvedVersion":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.DownloadGameDialog");
                        xamlMember = new XamlMember(this,"ResolvedVersion","String");
                        xamlMember.Getter = get_122_DownloadGameDialog_ResolvedVersion;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.DownloadGameDialog.SelectedVoices":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.DownloadGameDialog");
                        xamlMember = new XamlMember(this,"SelectedVoices","RalmeMex.Models.Enum.VoiceLanguageType");
                        xamlMember.Getter = get_123_DownloadGameDialog_SelectedVoices;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.WebView2.CanGoBack":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.WebView2");
                        xamlMember = new XamlMember(this,"CanGoBack","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_124_WebView2_CanGoBack;
                        xamlMember.Setter = set_124_WebView2_CanGoBack;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.WebView2.CanGoForward":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.WebView2");
                        xamlMember = new XamlMember(this,"CanGoForward","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_125_WebView2_CanGoForward;
                        xamlMember.Setter = set_125_WebView2_CanGoForward;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.WebView2.CoreWebView2":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.WebView2");
                        xamlMember = new XamlMember(this,"CoreWebView2","Microsoft.Web.WebView2.Core.CoreWebView2");
                        xamlMember.Getter = get_126_WebView2_CoreWebView2;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.WebView2.DefaultBackgroundColor":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.WebView2");
                        xamlMember = new XamlMember(this,"DefaultBackgroundColor","Windows.UI.Color");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_127_WebView2_DefaultBackgroundColor;
                        xamlMember.Setter = set_127_WebView2_DefaultBackgroundColor;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.WebView2.Source":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.WebView2");
                        xamlMember = new XamlMember(this,"Source","System.Uri");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_128_WebView2_Source;
                        xamlMember.Setter = set_128_WebView2_Source;
                    }
                    break;
                case @"RalmeMex.Pages.GameBananaPanel.Cards":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameBananaPanel");
                        xamlMember = new XamlMember(this,"Cards","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.GbCardModel>");
                        xamlMember.Getter = get_129_GameBananaPanel_Cards;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.ModId":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"ModId","Int64");
                        xamlMember.Getter = get_130_GbCardModel_ModId;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.Name":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"Name","String");
                        xamlMember.Getter = get_131_GbCardModel_Name;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.AuthorName":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"AuthorName","String");
                        xamlMember.Getter = get_132_GbCardModel_AuthorName;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.AuthorUri":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"AuthorUri","System.Uri");
                        xamlMember.Getter = get_133_GbCardModel_AuthorUri;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.ProfileUri":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"ProfileUri","System.Uri");
                        xamlMember.Getter = get_134_GbCardModel_ProfileUri;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.CategoryLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"CategoryLabel","String");
                        xamlMember.Getter = get_135_GbCardModel_CategoryLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.CategoryVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"CategoryVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_136_GbCardModel_CategoryVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.Adult":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"Adult","Boolean");
                        xamlMember.Getter = get_137_GbCardModel_Adult;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.AdultVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"AdultVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_138_GbCardModel_AdultVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.PreviewUrl":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"PreviewUrl","String");
                        xamlMember.Getter = get_139_GbCardModel_PreviewUrl;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.StatsLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"StatsLabel","String");
                        xamlMember.Getter = get_140_GbCardModel_StatsLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.ShouldLoadPreview":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"ShouldLoadPreview","Boolean");
                        xamlMember.Getter = get_141_GbCardModel_ShouldLoadPreview;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.Installed":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"Installed","Boolean");
                        xamlMember.Getter = get_142_GbCardModel_Installed;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.IsIdle":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"IsIdle","Boolean");
                        xamlMember.Getter = get_143_GbCardModel_IsIdle;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.Enabled":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"Enabled","Boolean");
                        xamlMember.Getter = get_144_GbCardModel_Enabled;
                        xamlMember.Setter = set_144_GbCardModel_Enabled;
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.Progress":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"Progress","Double");
                        xamlMember.Getter = get_145_GbCardModel_Progress;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.ProgressVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"ProgressVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_146_GbCardModel_ProgressVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.StatusText":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"StatusText","String");
                        xamlMember.Getter = get_147_GbCardModel_StatusText;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.PrimaryText":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"PrimaryText","String");
                        xamlMember.Getter = get_148_GbCardModel_PrimaryText;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.PrimaryVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"PrimaryVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_149_GbCardModel_PrimaryVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.RemoveVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"RemoveVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_150_GbCardModel_RemoveVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.PreviewImage":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"PreviewImage","Microsoft.UI.Xaml.Media.ImageSource");
                        xamlMember.Getter = get_151_GbCardModel_PreviewImage;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.PreviewVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"PreviewVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_152_GbCardModel_PreviewVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GbCardModel.AdultCoverVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GbCardModel");
                        xamlMember = new XamlMember(this,"AdultCoverVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_153_GbCardModel_AdultCoverVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GameUpdatePage.Snapshots":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameUpdatePage");
                        xamlMember = new XamlMember(this,"Snapshots","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.GameVersionSnapshotItem>");
                        xamlMember.Getter = get_154_GameUpdatePage_Snapshots;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionSnapshotItem.Snapshot":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionSnapshotItem");
                        xamlMember = new XamlMember(this,"Snapshot","RalmeMex.Models.Service.GameVersionSnapshot");
                        xamlMember.Getter = get_155_GameVersionSnapshotItem_Snapshot;
                        xamlMember.Setter = set_155_GameVersionSnapshotItem_Snapshot;
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionSnapshotItem.Version":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionSnapshotItem");
                        xamlMember = new XamlMember(this,"Version","String");
                        xamlMember.Getter = get_156_GameVersionSnapshotItem_Version;
                        xamlMember.Setter = set_156_GameVersionSnapshotItem_Version;
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionSnapshotItem.SizeLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionSnapshotItem");
                        xamlMember = new XamlMember(this,"SizeLabel","String");
                        xamlMember.Getter = get_157_GameVersionSnapshotItem_SizeLabel;
                        xamlMember.Setter = set_157_GameVersionSnapshotItem_SizeLabel;
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionSnapshotItem.DetailLine":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionSnapshotItem");
                        xamlMember = new XamlMember(this,"DetailLine","String");
                        xamlMember.Getter = get_158_GameVersionSnapshotItem_DetailLine;
                        xamlMember.Setter = set_158_GameVersionSnapshotItem_DetailLine;
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionSnapshotItem.IsHigherVersion":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionSnapshotItem");
                        xamlMember = new XamlMember(this,"IsHigherVersion","Boolean");
                        xamlMember.Getter = get_159_GameVersionSnapshotItem_IsHigherVersion;
                        xamlMember.Setter = set_159_GameVersionSnapshotItem_IsHigherVersion;
                    }
                    break;
                case @"RalmeMex.Pages.GameUpdatePage.PreviewChanges":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameUpdatePage");
                        xamlMember = new XamlMember(this,"PreviewChanges","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.GameVersionChangeItem>");
                        xamlMember.Getter = get_160_GameUpdatePage_PreviewChanges;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionChangeItem.Path":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionChangeItem");
                        xamlMember = new XamlMember(this,"Path","String");
                        xamlMember.Getter = get_161_GameVersionChangeItem_Path;
                        xamlMember.Setter = set_161_GameVersionChangeItem_Path;
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionChangeItem.SizeLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionChangeItem");
                        xamlMember = new XamlMember(this,"SizeLabel","String");
                        xamlMember.Getter = get_162_GameVersionChangeItem_SizeLabel;
                        xamlMember.Setter = set_162_GameVersionChangeItem_SizeLabel;
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionChangeItem.KindGlyph":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionChangeItem");
                        xamlMember = new XamlMember(this,"KindGlyph","String");
                        xamlMember.Getter = get_163_GameVersionChangeItem_KindGlyph;
                        xamlMember.Setter = set_163_GameVersionChangeItem_KindGlyph;
                    }
                    break;
                case @"RalmeMex.Pages.GameVersionChangeItem.KindBrush":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.GameVersionChangeItem");
                        xamlMember = new XamlMember(this,"KindBrush","Microsoft.UI.Xaml.Media.Brush");
                        xamlMember.Getter = get_164_GameVersionChangeItem_KindBrush;
                        xamlMember.Setter = set_164_GameVersionChangeItem_KindBrush;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.AnimatedIcon.Source":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedIcon");
                        xamlMember = new XamlMember(this,"Source","Microsoft.UI.Xaml.Controls.IAnimatedVisualSource2");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_165_AnimatedIcon_Source;
                        xamlMember.Setter = set_165_AnimatedIcon_Source;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.AnimatedIcon.FallbackIconSource":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedIcon");
                        xamlMember = new XamlMember(this,"FallbackIconSource","Microsoft.UI.Xaml.Controls.IconSource");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_166_AnimatedIcon_FallbackIconSource;
                        xamlMember.Setter = set_166_AnimatedIcon_FallbackIconSource;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.AnimatedIcon.MirroredWhenRightToLeft":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedIcon");
                        xamlMember = new XamlMember(this,"MirroredWhenRightToLeft","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_167_AnimatedIcon_MirroredWhenRightToLeft;
                        xamlMember.Setter = set_167_AnimatedIcon_MirroredWhenRightToLeft;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.AnimatedIcon.State":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedIcon");
                        xamlMember = new XamlMember(this,"State","String");
                        xamlMember.SetTargetTypeName("Microsoft.UI.Xaml.DependencyObject");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_168_AnimatedIcon_State;
                        xamlMember.Setter = set_168_AnimatedIcon_State;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedSettingsVisualSource.Markers":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.AnimatedVisuals.AnimatedSettingsVisualSource");
                        xamlMember = new XamlMember(this,"Markers","System.Collections.Generic.IReadOnlyDictionary`2<String, Double>");
                        xamlMember.Getter = get_169_AnimatedSettingsVisualSource_Markers;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomePage.ActivityNotices":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomePage");
                        xamlMember = new XamlMember(this,"ActivityNotices","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.HomeNoticeItem>");
                        xamlMember.Getter = get_170_HomePage_ActivityNotices;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomeNoticeItem.Tag":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomeNoticeItem");
                        xamlMember = new XamlMember(this,"Tag","String");
                        xamlMember.Getter = get_171_HomeNoticeItem_Tag;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomeNoticeItem.Title":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomeNoticeItem");
                        xamlMember = new XamlMember(this,"Title","String");
                        xamlMember.Getter = get_172_HomeNoticeItem_Title;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomeNoticeItem.Date":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomeNoticeItem");
                        xamlMember = new XamlMember(this,"Date","String");
                        xamlMember.Getter = get_173_HomeNoticeItem_Date;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomeNoticeItem.Url":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomeNoticeItem");
                        xamlMember = new XamlMember(this,"Url","String");
                        xamlMember.Getter = get_174_HomeNoticeItem_Url;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomeNoticeItem.Cover":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomeNoticeItem");
                        xamlMember = new XamlMember(this,"Cover","String");
                        xamlMember.Getter = get_175_HomeNoticeItem_Cover;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomeNoticeItem.PositionLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomeNoticeItem");
                        xamlMember = new XamlMember(this,"PositionLabel","String");
                        xamlMember.Getter = get_176_HomeNoticeItem_PositionLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomeNoticeItem.CoverLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomeNoticeItem");
                        xamlMember = new XamlMember(this,"CoverLabel","String");
                        xamlMember.Getter = get_177_HomeNoticeItem_CoverLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomePage.AnnouncementNotices":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomePage");
                        xamlMember = new XamlMember(this,"AnnouncementNotices","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.HomeNoticeItem>");
                        xamlMember.Getter = get_178_HomePage_AnnouncementNotices;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.HomePage.NewsNotices":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.HomePage");
                        xamlMember = new XamlMember(this,"NewsNotices","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.HomeNoticeItem>");
                        xamlMember.Getter = get_179_HomePage_NewsNotices;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.RadioButtons.Items":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.RadioButtons");
                        xamlMember = new XamlMember(this,"Items","System.Collections.Generic.IList`1<Object>");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_180_RadioButtons_Items;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.RadioButtons.MaxColumns":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.RadioButtons");
                        xamlMember = new XamlMember(this,"MaxColumns","Int32");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_181_RadioButtons_MaxColumns;
                        xamlMember.Setter = set_181_RadioButtons_MaxColumns;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.RadioButtons.Header":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.RadioButtons");
                        xamlMember = new XamlMember(this,"Header","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_182_RadioButtons_Header;
                        xamlMember.Setter = set_182_RadioButtons_Header;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.RadioButtons.HeaderTemplate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.RadioButtons");
                        xamlMember = new XamlMember(this,"HeaderTemplate","Microsoft.UI.Xaml.DataTemplate");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_183_RadioButtons_HeaderTemplate;
                        xamlMember.Setter = set_183_RadioButtons_HeaderTemplate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.RadioButtons.ItemTemplate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.RadioButtons");
                        xamlMember = new XamlMember(this,"ItemTemplate","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_184_RadioButtons_ItemTemplate;
                        xamlMember.Setter = set_184_RadioButtons_ItemTemplate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.RadioButtons.ItemsSource":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.RadioButtons");
                        xamlMember = new XamlMember(this,"ItemsSource","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_185_RadioButtons_ItemsSource;
                        xamlMember.Setter = set_185_RadioButtons_ItemsSource;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.RadioButtons.SelectedIndex":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.RadioButtons");
                        xamlMember = new XamlMember(this,"SelectedIndex","Int32");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_186_RadioButtons_SelectedIndex;
                        xamlMember.Setter = set_186_RadioButtons_SelectedIndex;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.RadioButtons.SelectedItem":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.RadioButtons");
                        xamlMember = new XamlMember(this,"SelectedItem","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_187_RadioButtons_SelectedItem;
                        xamlMember.Setter = set_187_RadioButtons_SelectedItem;
                    }
                    break;
                case @"RalmeMex.Pages.LicenseDetailsDialog.LicenseInvalid":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.LicenseDetailsDialog");
                        xamlMember = new XamlMember(this,"LicenseInvalid","Boolean");
                        xamlMember.Getter = get_188_LicenseDetailsDialog_LicenseInvalid;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.LicenseDialog.Succeeded":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.LicenseDialog");
                        xamlMember = new XamlMember(this,"Succeeded","Boolean");
                        xamlMember.Getter = get_189_LicenseDialog_Succeeded;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MacroMarketPage.Cards":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroMarketPage");
                        xamlMember = new XamlMember(this,"Cards","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.MacroCardModel>");
                        xamlMember.Getter = get_190_MacroMarketPage_Cards;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MacroCardModel.Id":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroCardModel");
                        xamlMember = new XamlMember(this,"Id","String");
                        xamlMember.Getter = get_191_MacroCardModel_Id;
                        xamlMember.Setter = set_191_MacroCardModel_Id;
                    }
                    break;
                case @"RalmeMex.Pages.MacroCardModel.Name":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroCardModel");
                        xamlMember = new XamlMember(this,"Name","String");
                        xamlMember.Getter = get_192_MacroCardModel_Name;
                        xamlMember.Setter = set_192_MacroCardModel_Name;
                    }
                    break;
                case @"RalmeMex.Pages.MacroCardModel.Summary":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroCardModel");
                        xamlMember = new XamlMember(this,"Summary","String");
                        xamlMember.Getter = get_193_MacroCardModel_Summary;
                        xamlMember.Setter = set_193_MacroCardModel_Summary;
                    }
                    break;
                case @"RalmeMex.Pages.MacroCardModel.Script":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroCardModel");
                        xamlMember = new XamlMember(this,"Script","String");
                        xamlMember.Getter = get_194_MacroCardModel_Script;
                        xamlMember.Setter = set_194_MacroCardModel_Script;
                    }
                    break;
                case @"RalmeMex.Pages.MacroCardModel.Author":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroCardModel");
                        xamlMember = new XamlMember(this,"Author","String");
                        xamlMember.Getter = get_195_MacroCardModel_Author;
                        xamlMember.Setter = set_195_MacroCardModel_Author;
                    }
                    break;
                case @"RalmeMex.Pages.MacroCardModel.Date":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroCardModel");
                        xamlMember = new XamlMember(this,"Date","String");
                        xamlMember.Getter = get_196_MacroCardModel_Date;
                        xamlMember.Setter = set_196_MacroCardModel_Date;
                    }
                    break;
                case @"RalmeMex.Pages.MacroCardModel.AuthorLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroCardModel");
                        xamlMember = new XamlMember(this,"AuthorLabel","String");
                        xamlMember.Getter = get_197_MacroCardModel_AuthorLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MacroCardModel.ScriptPreview":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MacroCardModel");
                        xamlMember = new XamlMember(this,"ScriptPreview","String");
                        xamlMember.Getter = get_198_MacroCardModel_ScriptPreview;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemTemplate":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                        xamlMember = new XamlMember(this,"ItemTemplate","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_199_ItemsRepeater_ItemTemplate;
                        xamlMember.Setter = set_199_ItemsRepeater_ItemTemplate;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.Layout":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                        xamlMember = new XamlMember(this,"Layout","Microsoft.UI.Xaml.Controls.Layout");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_200_ItemsRepeater_Layout;
                        xamlMember.Setter = set_200_ItemsRepeater_Layout;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemsSource":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                        xamlMember = new XamlMember(this,"ItemsSource","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_201_ItemsRepeater_ItemsSource;
                        xamlMember.Setter = set_201_ItemsRepeater_ItemsSource;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.Background":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                        xamlMember = new XamlMember(this,"Background","Microsoft.UI.Xaml.Media.Brush");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_202_ItemsRepeater_Background;
                        xamlMember.Setter = set_202_ItemsRepeater_Background;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.HorizontalCacheLength":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                        xamlMember = new XamlMember(this,"HorizontalCacheLength","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_203_ItemsRepeater_HorizontalCacheLength;
                        xamlMember.Setter = set_203_ItemsRepeater_HorizontalCacheLength;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemTransitionProvider":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                        xamlMember = new XamlMember(this,"ItemTransitionProvider","Microsoft.UI.Xaml.Controls.ItemCollectionTransitionProvider");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_204_ItemsRepeater_ItemTransitionProvider;
                        xamlMember.Setter = set_204_ItemsRepeater_ItemTransitionProvider;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemsSourceView":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                        xamlMember = new XamlMember(this,"ItemsSourceView","Microsoft.UI.Xaml.Controls.ItemsSourceView");
                        xamlMember.Getter = get_205_ItemsRepeater_ItemsSourceView;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.ItemsRepeater.VerticalCacheLength":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.ItemsRepeater");
                        xamlMember = new XamlMember(this,"VerticalCacheLength","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_206_ItemsRepeater_VerticalCacheLength;
                        xamlMember.Setter = set_206_ItemsRepeater_VerticalCacheLength;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.UniformGridLayout.MinItemWidth":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.UniformGridLayout");
                        xamlMember = new XamlMember(this,"MinItemWidth","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_207_UniformGridLayout_MinItemWidth;
                        xamlMember.Setter = set_207_UniformGridLayout_MinItemWidth;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.UniformGridLayout.MinItemHeight":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.UniformGridLayout");
                        xamlMember = new XamlMember(this,"MinItemHeight","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_208_UniformGridLayout_MinItemHeight;
                        xamlMember.Setter = set_208_UniformGridLayout_MinItemHeight;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.UniformGridLayout.MinRowSpacing":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.UniformGridLayout");
                        xamlMember = new XamlMember(this,"MinRowSpacing","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_209_UniformGridLayout_MinRowSpacing;
                        xamlMember.Setter = set_209_UniformGridLayout_MinRowSpacing;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.UniformGridLayout.MinColumnSpacing":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.UniformGridLayout");
                        xamlMember = new XamlMember(this,"MinColumnSpacing","Double");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_210_UniformGridLayout_MinColumnSpacing;
                        xamlMember.Setter = set_210_UniformGridLayout_MinColumnSpacing;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.UniformGridLayout.ItemsStretch":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.UniformGridLayout");
                        xamlMember = new XamlMember(this,"ItemsStretch","Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsStretch");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_211_UniformGridLayout_ItemsStretch;
                        xamlMember.Setter = set_211_UniformGridLayout_ItemsStretch;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.UniformGridLayout.ItemsJustification":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.UniformGridLayout");
                        xamlMember = new XamlMember(this,"ItemsJustification","Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsJustification");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_212_UniformGridLayout_ItemsJustification;
                        xamlMember.Setter = set_212_UniformGridLayout_ItemsJustification;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.UniformGridLayout.MaximumRowsOrColumns":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.UniformGridLayout");
                        xamlMember = new XamlMember(this,"MaximumRowsOrColumns","Int32");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_213_UniformGridLayout_MaximumRowsOrColumns;
                        xamlMember.Setter = set_213_UniformGridLayout_MaximumRowsOrColumns;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.UniformGridLayout.Orientation":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.UniformGridLayout");
                        xamlMember = new XamlMember(this,"Orientation","Microsoft.UI.Xaml.Controls.Orientation");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_214_UniformGridLayout_Orientation;
                        xamlMember.Setter = set_214_UniformGridLayout_Orientation;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.Layout.IndexBasedLayoutOrientation":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.Layout");
                        xamlMember = new XamlMember(this,"IndexBasedLayoutOrientation","Microsoft.UI.Xaml.Controls.IndexBasedLayoutOrientation");
                        xamlMember.Getter = get_215_Layout_IndexBasedLayoutOrientation;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketPage.Cards":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketPage");
                        xamlMember = new XamlMember(this,"Cards","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.MarketCardModel>");
                        xamlMember.Getter = get_216_MarketPage_Cards;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.Id":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"Id","String");
                        xamlMember.Getter = get_217_MarketCardModel_Id;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.Name":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"Name","String");
                        xamlMember.Getter = get_218_MarketCardModel_Name;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.KindLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"KindLabel","String");
                        xamlMember.Getter = get_219_MarketCardModel_KindLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.VersionLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"VersionLabel","String");
                        xamlMember.Getter = get_220_MarketCardModel_VersionLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.Summary":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"Summary","String");
                        xamlMember.Getter = get_221_MarketCardModel_Summary;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.SizeLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"SizeLabel","String");
                        xamlMember.Getter = get_222_MarketCardModel_SizeLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.AuthorLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"AuthorLabel","String");
                        xamlMember.Getter = get_223_MarketCardModel_AuthorLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.CategoryLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"CategoryLabel","String");
                        xamlMember.Getter = get_224_MarketCardModel_CategoryLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.KindVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"KindVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_225_MarketCardModel_KindVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.CategoryVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"CategoryVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_226_MarketCardModel_CategoryVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.PreviewUrl":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"PreviewUrl","String");
                        xamlMember.Getter = get_227_MarketCardModel_PreviewUrl;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.OfficialLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"OfficialLabel","String");
                        xamlMember.Getter = get_228_MarketCardModel_OfficialLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.RemoveLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"RemoveLabel","String");
                        xamlMember.Getter = get_229_MarketCardModel_RemoveLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.EnabledLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"EnabledLabel","String");
                        xamlMember.Getter = get_230_MarketCardModel_EnabledLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.DisabledLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"DisabledLabel","String");
                        xamlMember.Getter = get_231_MarketCardModel_DisabledLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.OfficialVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"OfficialVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_232_MarketCardModel_OfficialVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.Adult":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"Adult","Boolean");
                        xamlMember.Getter = get_233_MarketCardModel_Adult;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.AdultVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"AdultVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_234_MarketCardModel_AdultVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.PrimaryVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"PrimaryVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_235_MarketCardModel_PrimaryVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.PrimaryText":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"PrimaryText","String");
                        xamlMember.Getter = get_236_MarketCardModel_PrimaryText;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.RemoveVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"RemoveVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_237_MarketCardModel_RemoveVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.ToggleVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"ToggleVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_238_MarketCardModel_ToggleVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.Installed":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"Installed","Boolean");
                        xamlMember.Getter = get_239_MarketCardModel_Installed;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.IsIdle":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"IsIdle","Boolean");
                        xamlMember.Getter = get_240_MarketCardModel_IsIdle;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.Enabled":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"Enabled","Boolean");
                        xamlMember.Getter = get_241_MarketCardModel_Enabled;
                        xamlMember.Setter = set_241_MarketCardModel_Enabled;
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.Progress":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"Progress","Double");
                        xamlMember.Getter = get_242_MarketCardModel_Progress;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.ProgressVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"ProgressVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_243_MarketCardModel_ProgressVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.StatusText":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"StatusText","String");
                        xamlMember.Getter = get_244_MarketCardModel_StatusText;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.PreviewImage":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"PreviewImage","Microsoft.UI.Xaml.Media.ImageSource");
                        xamlMember.Getter = get_245_MarketCardModel_PreviewImage;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.MarketCardModel.PreviewVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.MarketCardModel");
                        xamlMember = new XamlMember(this,"PreviewVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_246_MarketCardModel_PreviewVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.ModMarketPage.Cards":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.ModMarketPage");
                        xamlMember = new XamlMember(this,"Cards","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Pages.MarketCardModel>");
                        xamlMember.Getter = get_247_ModMarketPage_Cards;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Pages.QaPage.Groups":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Pages.QaPage");
                        xamlMember = new XamlMember(this,"Groups","System.Collections.ObjectModel.ObservableCollection`1<RalmeMex.Models.QaGroup>");
                        xamlMember.Getter = get_248_QaPage_Groups;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.QaGroup.Title":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.QaGroup");
                        xamlMember = new XamlMember(this,"Title","String");
                        xamlMember.Getter = get_249_QaGroup_Title;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.QaGroup.Hint":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.QaGroup");
                        xamlMember = new XamlMember(this,"Hint","String");
                        xamlMember.Getter = get_250_QaGroup_Hint;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.QaGroup.Items":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.QaGroup");
                        xamlMember = new XamlMember(this,"Items","System.Collections.Generic.IReadOnlyList`1<RalmeMex.Models.QaItem>");
                        xamlMember.Getter = get_251_QaGroup_Items;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.QaGroup.IsExpanded":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.QaGroup");
                        xamlMember = new XamlMember(this,"IsExpanded","Boolean");
                        xamlMember.Getter = get_252_QaGroup_IsExpanded;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.QaGroup.CountLabel":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.QaGroup");
                        xamlMember = new XamlMember(this,"CountLabel","String");
                        xamlMember.Getter = get_253_QaGroup_CountLabel;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.QaGroup.HasHint":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.QaGroup");
                        xamlMember = new XamlMember(this,"HasHint","Boolean");
                        xamlMember.Getter = get_254_QaGroup_HasHint;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"RalmeMex.Models.QaGroup.HintVisibility":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"RalmeMex.Models.QaGroup");
                        xamlMember = new XamlMember(this,"HintVisibility","Microsoft.UI.Xaml.Visibility");
                        xamlMember.Getter = get_255_QaGroup_HintVisibility;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.NoLeftClickDelay":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"NoLeftClickDelay","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_256_TaskbarIcon_NoLeftClickDelay;
                        xamlMember.Setter = set_256_TaskbarIcon_NoLeftClickDelay;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.ToolTipText":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"ToolTipText","String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_257_TaskbarIcon_ToolTipText;
                        xamlMember.Setter = set_257_TaskbarIcon_ToolTipText;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.TrayIcon":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"TrayIcon","H.NotifyIcon.Core.TrayIcon");
                        xamlMember.Getter = get_258_TaskbarIcon_TrayIcon;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.IsCreated":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"IsCreated","Boolean");
                        xamlMember.Getter = get_259_TaskbarIcon_IsCreated;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.IsDisposed":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"IsDisposed","Boolean");
                        xamlMember.Getter = get_260_TaskbarIcon_IsDisposed;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.SupportsCustomToolTips":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"SupportsCustomToolTips","Boolean");
                        xamlMember.Getter = get_261_TaskbarIcon_SupportsCustomToolTips;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.DoubleClickCommand":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"DoubleClickCommand","System.Windows.Input.ICommand");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_262_TaskbarIcon_DoubleClickCommand;
                        xamlMember.Setter = set_262_TaskbarIcon_DoubleClickCommand;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.DoubleClickCommandParameter":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"DoubleClickCommandParameter","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_263_TaskbarIcon_DoubleClickCommandParameter;
                        xamlMember.Setter = set_263_TaskbarIcon_DoubleClickCommandParameter;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.LeftClickCommand":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"LeftClickCommand","System.Windows.Input.ICommand");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_264_TaskbarIcon_LeftClickCommand;
                        xamlMember.Setter = set_264_TaskbarIcon_LeftClickCommand;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.LeftClickCommandParameter":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"LeftClickCommandParameter","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_265_TaskbarIcon_LeftClickCommandParameter;
                        xamlMember.Setter = set_265_TaskbarIcon_LeftClickCommandParameter;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.RightClickCommand":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"RightClickCommand","System.Windows.Input.ICommand");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_266_TaskbarIcon_RightClickCommand;
                        xamlMember.Setter = set_266_TaskbarIcon_RightClickCommand;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.RightClickCommandParameter":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"RightClickCommandParameter","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_267_TaskbarIcon_RightClickCommandParameter;
                        xamlMember.Setter = set_267_TaskbarIcon_RightClickCommandParameter;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.MiddleClickCommand":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"MiddleClickCommand","System.Windows.Input.ICommand");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_268_TaskbarIcon_MiddleClickCommand;
                        xamlMember.Setter = set_268_TaskbarIcon_MiddleClickCommand;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.MiddleClickCommandParameter":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"MiddleClickCommandParameter","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_269_TaskbarIcon_MiddleClickCommandParameter;
                        xamlMember.Setter = set_269_TaskbarIcon_MiddleClickCommandParameter;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.MenuActivation":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"MenuActivation","H.NotifyIcon.Core.PopupActivationMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_270_TaskbarIcon_MenuActivation;
                        xamlMember.Setter = set_270_TaskbarIcon_MenuActivation;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.ContextMenuMode":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"ContextMenuMode","H.NotifyIcon.ContextMenuMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_271_TaskbarIcon_ContextMenuMode;
                        xamlMember.Setter = set_271_TaskbarIcon_ContextMenuMode;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.IconSource":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"IconSource","Microsoft.UI.Xaml.Media.ImageSource");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_272_TaskbarIcon_IconSource;
                        xamlMember.Setter = set_272_TaskbarIcon_IconSource;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.PopupActivation":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"PopupActivation","H.NotifyIcon.Core.PopupActivationMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_273_TaskbarIcon_PopupActivation;
                        xamlMember.Setter = set_273_TaskbarIcon_PopupActivation;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.TrayPopup":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"TrayPopup","Microsoft.UI.Xaml.UIElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_274_TaskbarIcon_TrayPopup;
                        xamlMember.Setter = set_274_TaskbarIcon_TrayPopup;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.TrayPopupResolved":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"TrayPopupResolved","Microsoft.UI.Xaml.Controls.Primitives.Popup");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_275_TaskbarIcon_TrayPopupResolved;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.PopupPlacement":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"PopupPlacement","Microsoft.UI.Xaml.Controls.Primitives.PlacementMode");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_276_TaskbarIcon_PopupPlacement;
                        xamlMember.Setter = set_276_TaskbarIcon_PopupPlacement;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.PopupOffset":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"PopupOffset","Microsoft.UI.Xaml.Thickness");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_277_TaskbarIcon_PopupOffset;
                        xamlMember.Setter = set_277_TaskbarIcon_PopupOffset;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.Id":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"Id","Guid");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_278_TaskbarIcon_Id;
                        xamlMember.Setter = set_278_TaskbarIcon_Id;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.CustomName":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"CustomName","String");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_279_TaskbarIcon_CustomName;
                        xamlMember.Setter = set_279_TaskbarIcon_CustomName;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.Icon":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"Icon","System.Drawing.Icon");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_280_TaskbarIcon_Icon;
                        xamlMember.Setter = set_280_TaskbarIcon_Icon;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.TrayToolTip":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"TrayToolTip","Microsoft.UI.Xaml.UIElement");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_281_TaskbarIcon_TrayToolTip;
                        xamlMember.Setter = set_281_TaskbarIcon_TrayToolTip;
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.TrayToolTipResolved":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"TrayToolTipResolved","Microsoft.UI.Xaml.Controls.ToolTip");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_282_TaskbarIcon_TrayToolTipResolved;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"H.NotifyIcon.TaskbarIcon.ParentTaskbarIcon":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"H.NotifyIcon.TaskbarIcon");
                        xamlMember = new XamlMember(this,"ParentTaskbarIcon","H.NotifyIcon.TaskbarIcon");
                        xamlMember.SetTargetTypeName("Microsoft.UI.Xaml.DependencyObject");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_283_TaskbarIcon_ParentTaskbarIcon;
                        xamlMember.Setter = set_283_TaskbarIcon_ParentTaskbarIcon;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.TreeViewNode.Children":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember = new XamlMember(this,"Children","System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>");
                        xamlMember.Getter = get_284_TreeViewNode_Children;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.TreeViewNode.Content":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember = new XamlMember(this,"Content","Object");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_285_TreeViewNode_Content;
                        xamlMember.Setter = set_285_TreeViewNode_Content;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.TreeViewNode.Depth":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember = new XamlMember(this,"Depth","Int32");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_286_TreeViewNode_Depth;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.TreeViewNode.HasChildren":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember = new XamlMember(this,"HasChildren","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_287_TreeViewNode_HasChildren;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.TreeViewNode.HasUnrealizedChildren":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember = new XamlMember(this,"HasUnrealizedChildren","Boolean");
                        xamlMember.Getter = get_288_TreeViewNode_HasUnrealizedChildren;
                        xamlMember.Setter = set_288_TreeViewNode_HasUnrealizedChildren;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.TreeViewNode.IsExpanded":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember = new XamlMember(this,"IsExpanded","Boolean");
                        xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_289_TreeViewNode_IsExpanded;
                        xamlMember.Setter = set_289_TreeViewNode_IsExpanded;
                    }
                    break;
                case @"Microsoft.UI.Xaml.Controls.TreeViewNode.Parent":
                    {
                        _ = (XamlUserType)GetXamlTypeByName(@"Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember = new XamlMember(this,"Parent","Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember.Getter = get_290_TreeViewNode_Parent;
                        xamlMember.SetIsReadOnly();
                    }
                    break;
            }
            return xamlMember;
        }
    }
}
#pragma warning restore 1591
