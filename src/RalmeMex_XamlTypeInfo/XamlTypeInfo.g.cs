#pragma warning disable 108 // new keyword hiding
#pragma warning disable 419 // ambiguous reference in cref attribute
#pragma warning disable 162 // unreachable code
#pragma warning disable 219 // variable assigned but never used
#pragma warning disable 414 // variable never used
#pragma warning disable 649 // variable never assigned
#pragma warning disable 8073 // var is always
#pragma warning disable 8981 // type names only lowercase

namespace RalmeMex.RalmeMex_XamlTypeInfo {
    partial class XamlTypeInfoProvider {
        private global::Microsoft.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex) {
            XamlSystemBaseType xamlType = null;
            string typeName = _typeNameTable[typeIndex];
            global::System.Type userType = _typeTable[typeIndex];
            switch (typeIndex)
            {
                case 0:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.ResourceDictionary"));
                    type.Activator = new Activator(Activate_0_XamlControlsResources);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_0_XamlControlsResources);
                    type.DictionaryAdd = new AddToDictionary(MapAdd_0_XamlControlsResources);
                    type.AddMemberName("UseCompactResources");
                    xamlType = type;
                    break;
                }
                case 1:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 2:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 3:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 4:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Media.XamlCompositionBrushBase"));
                    type.Activator = new Activator(Activate_4_AcrylicBrush);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_4_AcrylicBrush);
                    type.AddMemberName("TintColor");
                    type.AddMemberName("TintOpacity");
                    type.AddMemberName("AlwaysUseFallback");
                    type.AddMemberName("TintLuminosityOpacity");
                    type.AddMemberName("TintTransitionDuration");
                    xamlType = type;
                    break;
                }
                case 5:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 6:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_6_Color);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 7:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_7_ValueType);

                    xamlType = type;
                    break;
                }
                case 8:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 9:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    type.SetBoxedType(GetXamlTypeByName("Double"));
                    type.BoxInstance = new BoxInstanceMethod(type.BoxType<double>);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_9_Nullable);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 10:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_10_TimeSpan);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 11:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_11_Thickness);
                    type.AddMemberName("Left");
                    type.AddMemberName("Top");
                    type.AddMemberName("Right");
                    type.AddMemberName("Bottom");

                    xamlType = type;
                    break;
                }
                case 12:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_12_WindowEx);
                    type.AddMemberName("WindowHandle");
                    type.AddMemberName("UIScale");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 13:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 14:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_14_IntPtr);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 15:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    type.Activator = new Activator(Activate_15_NavigationView);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_15_NavigationView);
                    type.AddMemberName("PaneDisplayMode");
                    type.AddMemberName("CompactPaneLength");
                    type.AddMemberName("IsBackButtonVisible");
                    type.AddMemberName("IsPaneToggleButtonVisible");
                    type.AddMemberName("PaneCustomContent");
                    type.AddMemberName("MenuItems");
                    type.AddMemberName("AlwaysShowHeader");
                    type.AddMemberName("AutoSuggestBox");
                    type.AddMemberName("CompactModeThresholdWidth");
                    type.AddMemberName("ContentOverlay");
                    type.AddMemberName("DisplayMode");
                    type.AddMemberName("ExpandedModeThresholdWidth");
                    type.AddMemberName("FooterMenuItems");
                    type.AddMemberName("FooterMenuItemsSource");
                    type.AddMemberName("Header");
                    type.AddMemberName("HeaderTemplate");
                    type.AddMemberName("IsBackEnabled");
                    type.AddMemberName("IsPaneOpen");
                    type.AddMemberName("IsPaneVisible");
                    type.AddMemberName("IsSettingsVisible");
                    type.AddMemberName("IsTitleBarAutoPaddingEnabled");
                    type.AddMemberName("MenuItemContainerStyle");
                    type.AddMemberName("MenuItemContainerStyleSelector");
                    type.AddMemberName("MenuItemTemplate");
                    type.AddMemberName("MenuItemTemplateSelector");
                    type.AddMemberName("MenuItemsSource");
                    type.AddMemberName("OpenPaneLength");
                    type.AddMemberName("OverflowLabelMode");
                    type.AddMemberName("PaneFooter");
                    type.AddMemberName("PaneHeader");
                    type.AddMemberName("PaneTitle");
                    type.AddMemberName("PaneToggleButtonStyle");
                    type.AddMemberName("SelectedItem");
                    type.AddMemberName("SelectionFollowsFocus");
                    type.AddMemberName("SettingsItem");
                    type.AddMemberName("ShoulderNavigationEnabled");
                    type.AddMemberName("TemplateSettings");
                    xamlType = type;
                    break;
                }
                case 16:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 17:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_17_NavigationViewPaneDisplayMode);
                    type.AddEnumValue("Auto", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Auto);
                    type.AddEnumValue("Left", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Left);
                    type.AddEnumValue("Top", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Top);
                    type.AddEnumValue("LeftCompact", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.LeftCompact);
                    type.AddEnumValue("LeftMinimal", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.LeftMinimal);

                    xamlType = type;
                    break;
                }
                case 18:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_18_Enum);

                    xamlType = type;
                    break;
                }
                case 19:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_19_NavigationViewBackButtonVisible);
                    type.AddEnumValue("Collapsed", global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Collapsed);
                    type.AddEnumValue("Visible", global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Visible);
                    type.AddEnumValue("Auto", global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Auto);

                    xamlType = type;
                    break;
                }
                case 20:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 21:
                {
                    var type = new XamlUserType(this, typeName, userType, null);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_21_IList);
                    type.CollectionAdd = new AddToCollection(VectorAdd_21_IList);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 22:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 23:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_23_NavigationViewDisplayMode);
                    type.AddEnumValue("Minimal", global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Minimal);
                    type.AddEnumValue("Compact", global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Compact);
                    type.AddEnumValue("Expanded", global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Expanded);

                    xamlType = type;
                    break;
                }
                case 24:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 25:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 26:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 27:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 28:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_28_NavigationViewOverflowLabelMode);
                    type.AddEnumValue("MoreLabel", global::Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode.MoreLabel);
                    type.AddEnumValue("NoLabel", global::Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode.NoLabel);

                    xamlType = type;
                    break;
                }
                case 29:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 30:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_30_NavigationViewSelectionFollowsFocus);
                    type.AddEnumValue("Disabled", global::Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus.Disabled);
                    type.AddEnumValue("Enabled", global::Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus.Enabled);

                    xamlType = type;
                    break;
                }
                case 31:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_31_NavigationViewShoulderNavigationEnabled);
                    type.AddEnumValue("WhenSelectionFollowsFocus", global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.WhenSelectionFollowsFocus);
                    type.AddEnumValue("Always", global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.Always);
                    type.AddEnumValue("Never", global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.Never);

                    xamlType = type;
                    break;
                }
                case 32:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_32_NavigationViewTemplateSettings);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 33:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 34:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    type.Activator = new Activator(Activate_34_NoticePanel);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_34_NoticePanel);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 35:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 36:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItemBase"));
                    type.Activator = new Activator(Activate_36_NavigationViewItemSeparator);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_36_NavigationViewItemSeparator);

                    xamlType = type;
                    break;
                }
                case 37:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_37_NavigationViewItemBase);
                    type.AddMemberName("IsSelected");

                    xamlType = type;
                    break;
                }
                case 38:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItemBase"));
                    type.Activator = new Activator(Activate_38_NavigationViewItem);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_38_NavigationViewItem);
                    type.AddMemberName("Icon");
                    type.AddMemberName("SelectsOnInvoked");
                    type.AddMemberName("CompactPaneLength");
                    type.AddMemberName("HasUnrealizedChildren");
                    type.AddMemberName("InfoBadge");
                    type.AddMemberName("IsChildSelected");
                    type.AddMemberName("IsExpanded");
                    type.AddMemberName("MenuItems");
                    type.AddMemberName("MenuItemsSource");
                    xamlType = type;
                    break;
                }
                case 39:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 40:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_40_InfoBadge);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 41:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 42:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("RalmeMex.Frameworks.WindowEx"));
                    type.Activator = new Activator(Activate_42_MainWindow);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_42_MainWindow);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 43:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_43_AddonPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_43_AddonPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 44:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 45:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Primitives.RangeBase"));
                    type.Activator = new Activator(Activate_45_ProgressBar);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_45_ProgressBar);
                    type.AddMemberName("IsIndeterminate");
                    type.AddMemberName("ShowError");
                    type.AddMemberName("ShowPaused");
                    type.AddMemberName("TemplateSettings");
                    xamlType = type;
                    break;
                }
                case 46:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 47:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_47_ProgressBarTemplateSettings);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 48:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_48_AppUpdateDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 49:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 50:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    type.Activator = new Activator(Activate_50_Expander);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_50_Expander);
                    type.AddMemberName("Header");
                    type.AddMemberName("ExpandDirection");
                    type.AddMemberName("HeaderTemplate");
                    type.AddMemberName("HeaderTemplateSelector");
                    type.AddMemberName("IsExpanded");
                    type.AddMemberName("TemplateSettings");
                    xamlType = type;
                    break;
                }
                case 51:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_51_ExpandDirection);
                    type.AddEnumValue("Down", global::Microsoft.UI.Xaml.Controls.ExpandDirection.Down);
                    type.AddEnumValue("Up", global::Microsoft.UI.Xaml.Controls.ExpandDirection.Up);

                    xamlType = type;
                    break;
                }
                case 52:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_52_ExpanderTemplateSettings);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 53:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    type.Activator = new Activator(Activate_53_InfoBar);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_53_InfoBar);
                    type.SetContentPropertyName("Microsoft.UI.Xaml.Controls.InfoBar.Content");
                    type.AddMemberName("Content");
                    type.AddMemberName("IsOpen");
                    type.AddMemberName("IsClosable");
                    type.AddMemberName("Severity");
                    type.AddMemberName("Title");
                    type.AddMemberName("Message");
                    type.AddMemberName("ActionButton");
                    type.AddMemberName("CloseButtonCommand");
                    type.AddMemberName("CloseButtonCommandParameter");
                    type.AddMemberName("CloseButtonStyle");
                    type.AddMemberName("ContentTemplate");
                    type.AddMemberName("IconSource");
                    type.AddMemberName("IsIconVisible");
                    type.AddMemberName("TemplateSettings");
                    xamlType = type;
                    break;
                }
                case 54:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_54_InfoBarSeverity);
                    type.AddEnumValue("Informational", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Informational);
                    type.AddEnumValue("Success", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Success);
                    type.AddEnumValue("Warning", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Warning);
                    type.AddEnumValue("Error", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Error);

                    xamlType = type;
                    break;
                }
                case 55:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 56:
                {
                    var type = new XamlUserType(this, typeName, userType, null);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_56_ICommand);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 57:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 58:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_58_InfoBarTemplateSettings);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 59:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    type.Activator = new Activator(Activate_59_NumberBox);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_59_NumberBox);
                    type.AddMemberName("Value");
                    type.AddMemberName("Minimum");
                    type.AddMemberName("Maximum");
                    type.AddMemberName("SmallChange");
                    type.AddMemberName("AcceptsExpression");
                    type.AddMemberName("Description");
                    type.AddMemberName("Header");
                    type.AddMemberName("HeaderTemplate");
                    type.AddMemberName("IsWrapEnabled");
                    type.AddMemberName("LargeChange");
                    type.AddMemberName("NumberFormatter");
                    type.AddMemberName("PlaceholderText");
                    type.AddMemberName("PreventKeyboardDisplayOnProgrammaticFocus");
                    type.AddMemberName("SelectionFlyout");
                    type.AddMemberName("SelectionHighlightColor");
                    type.AddMemberName("SpinButtonPlacementMode");
                    type.AddMemberName("Text");
                    type.AddMemberName("TextReadingOrder");
                    type.AddMemberName("ValidationMode");
                    xamlType = type;
                    break;
                }
                case 60:
                {
                    var type = new XamlUserType(this, typeName, userType, null);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_60_INumberFormatter2);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 61:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 62:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 63:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_63_NumberBoxSpinButtonPlacementMode);
                    type.AddEnumValue("Hidden", global::Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode.Hidden);
                    type.AddEnumValue("Compact", global::Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode.Compact);
                    type.AddEnumValue("Inline", global::Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode.Inline);

                    xamlType = type;
                    break;
                }
                case 64:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 65:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_65_NumberBoxValidationMode);
                    type.AddEnumValue("InvalidInputOverwritten", global::Microsoft.UI.Xaml.Controls.NumberBoxValidationMode.InvalidInputOverwritten);
                    type.AddEnumValue("Disabled", global::Microsoft.UI.Xaml.Controls.NumberBoxValidationMode.Disabled);

                    xamlType = type;
                    break;
                }
                case 66:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_66_AutomationPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_66_AutomationPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 67:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.Activator = new Activator(Activate_67_BetaApplyDialog);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_67_BetaApplyDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 68:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_68_BetterGiDownloadPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_68_BetterGiDownloadPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 69:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    type.Activator = new Activator(Activate_69_ProgressRing);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_69_ProgressRing);
                    type.AddMemberName("IsActive");
                    type.AddMemberName("IsIndeterminate");
                    type.AddMemberName("Maximum");
                    type.AddMemberName("Minimum");
                    type.AddMemberName("TemplateSettings");
                    type.AddMemberName("Value");
                    xamlType = type;
                    break;
                }
                case 70:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_70_ProgressRingTemplateSettings);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 71:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.Activator = new Activator(Activate_71_ChangelogDialog);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_71_ChangelogDialog);
                    type.AddMemberName("CurrentItems");
                    type.AddMemberName("History");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 72:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<String>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_72_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_72_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 73:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_73_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_73_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_73_Collection);

                    xamlType = type;
                    break;
                }
                case 74:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<RalmeMex.Models.ChangelogHistoryEntry>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_74_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_74_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 75:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_75_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_75_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_75_Collection);

                    xamlType = type;
                    break;
                }
                case 76:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_76_ChangelogHistoryEntry);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_76_ChangelogHistoryEntry);
                    type.AddMemberName("VersionLabel");
                    type.AddMemberName("Date");
                    type.AddMemberName("Items");
                    type.AddMemberName("Summary");
                    type.AddMemberName("SourceLabel");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 77:
                {
                    var type = new XamlUserType(this, typeName, userType, null);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_77_IReadOnlyList);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 78:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_78_ClearRollbackInfoDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 79:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_79_CloudRestoreDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 80:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    type.Activator = new Activator(Activate_80_BackgroundImagePositionControl);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_80_BackgroundImagePositionControl);
                    type.AddMemberName("HorizontalOffset");
                    type.AddMemberName("VerticalOffset");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 81:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 82:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_82_CultivationPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_82_CultivationPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 83:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.Activator = new Activator(Activate_83_DevDocsDialog);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_83_DevDocsDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 84:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_84_DeveloperLicensePage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_84_DeveloperLicensePage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 85:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_85_DiagnosticsPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_85_DiagnosticsPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 86:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.Activator = new Activator(Activate_86_DownloadGameDialog);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_86_DownloadGameDialog);
                    type.AddMemberName("Confirmed");
                    type.AddMemberName("InstallPath");
                    type.AddMemberName("GameVersion");
                    type.AddMemberName("Region");
                    type.AddMemberName("ResourceReady");
                    type.AddMemberName("ResolvedVersion");
                    type.AddMemberName("SelectedVoices");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 87:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_87_ServerRegionType);
                    type.AddEnumValue("CN", global::RalmeMex.Models.Enum.ServerRegionType.CN);
                    type.AddEnumValue("OS", global::RalmeMex.Models.Enum.ServerRegionType.OS);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 88:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_88_VoiceLanguageType);
                    type.AddEnumValue("None", global::RalmeMex.Models.Enum.VoiceLanguageType.None);
                    type.AddEnumValue("Chinese", global::RalmeMex.Models.Enum.VoiceLanguageType.Chinese);
                    type.AddEnumValue("English", global::RalmeMex.Models.Enum.VoiceLanguageType.English);
                    type.AddEnumValue("Japanese", global::RalmeMex.Models.Enum.VoiceLanguageType.Japanese);
                    type.AddEnumValue("Korean", global::RalmeMex.Models.Enum.VoiceLanguageType.Korean);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 89:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_89_DpsOverlayWindow);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 90:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 91:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_91_ExtrasPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_91_ExtrasPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 92:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.FrameworkElement"));
                    type.Activator = new Activator(Activate_92_WebView2);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_92_WebView2);
                    type.AddMemberName("CanGoBack");
                    type.AddMemberName("CanGoForward");
                    type.AddMemberName("CoreWebView2");
                    type.AddMemberName("DefaultBackgroundColor");
                    type.AddMemberName("Source");
                    xamlType = type;
                    break;
                }
                case 93:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 94:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_94_CoreWebView2);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 95:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_95_Uri);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 96:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_96_ForumPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_96_ForumPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 97:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    type.Activator = new Activator(Activate_97_FpsOverlayWindow);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_97_FpsOverlayWindow);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 98:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 99:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    type.Activator = new Activator(Activate_99_GameBananaPanel);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_99_GameBananaPanel);
                    type.AddMemberName("Cards");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 100:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<RalmeMex.Pages.GbCardModel>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_100_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_100_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 101:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_101_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_101_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_101_Collection);

                    xamlType = type;
                    break;
                }
                case 102:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_102_GbCardModel);
                    type.AddMemberName("ModId");
                    type.AddMemberName("Name");
                    type.AddMemberName("AuthorName");
                    type.AddMemberName("AuthorUri");
                    type.AddMemberName("ProfileUri");
                    type.AddMemberName("CategoryLabel");
                    type.AddMemberName("CategoryVisibility");
                    type.AddMemberName("Adult");
                    type.AddMemberName("AdultVisibility");
                    type.AddMemberName("PreviewUrl");
                    type.AddMemberName("StatsLabel");
                    type.AddMemberName("ShouldLoadPreview");
                    type.AddMemberName("Installed");
                    type.AddMemberName("IsIdle");
                    type.AddMemberName("Enabled");
                    type.AddMemberName("Progress");
                    type.AddMemberName("ProgressVisibility");
                    type.AddMemberName("StatusText");
                    type.AddMemberName("PrimaryText");
                    type.AddMemberName("PrimaryVisibility");
                    type.AddMemberName("RemoveVisibility");
                    type.AddMemberName("PreviewImage");
                    type.AddMemberName("PreviewVisibility");
                    type.AddMemberName("AdultCoverVisibility");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 103:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 104:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 105:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 106:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_106_GameUpdatePage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_106_GameUpdatePage);
                    type.AddMemberName("Snapshots");
                    type.AddMemberName("PreviewChanges");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 107:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<RalmeMex.Pages.GameVersionSnapshotItem>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_107_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_107_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 108:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_108_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_108_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_108_Collection);

                    xamlType = type;
                    break;
                }
                case 109:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_109_GameVersionSnapshotItem);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_109_GameVersionSnapshotItem);
                    type.AddMemberName("Snapshot");
                    type.AddMemberName("Version");
                    type.AddMemberName("SizeLabel");
                    type.AddMemberName("DetailLine");
                    type.AddMemberName("IsHigherVersion");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 110:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_110_GameVersionSnapshot);
                    type.SetIsReturnTypeStub();
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 111:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<RalmeMex.Pages.GameVersionChangeItem>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_111_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_111_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 112:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_112_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_112_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_112_Collection);

                    xamlType = type;
                    break;
                }
                case 113:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_113_GameVersionChangeItem);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_113_GameVersionChangeItem);
                    type.AddMemberName("Path");
                    type.AddMemberName("SizeLabel");
                    type.AddMemberName("KindGlyph");
                    type.AddMemberName("KindBrush");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 114:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 115:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.IconElement"));
                    type.Activator = new Activator(Activate_115_AnimatedIcon);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_115_AnimatedIcon);
                    type.SetContentPropertyName("Microsoft.UI.Xaml.Controls.AnimatedIcon.Source");
                    type.AddMemberName("Source");
                    type.AddMemberName("FallbackIconSource");
                    type.AddMemberName("MirroredWhenRightToLeft");
                    type.AddMemberName("State");
                    xamlType = type;
                    break;
                }
                case 116:
                {
                    var type = new XamlUserType(this, typeName, userType, null);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_116_IAnimatedVisualSource2);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 117:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_117_AnimatedSettingsVisualSource);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_117_AnimatedSettingsVisualSource);
                    type.AddMemberName("Markers");
                    xamlType = type;
                    break;
                }
                case 118:
                {
                    var type = new XamlUserType(this, typeName, userType, null);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_118_IReadOnlyDictionary);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 119:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_119_HomePage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_119_HomePage);
                    type.AddMemberName("ActivityNotices");
                    type.AddMemberName("AnnouncementNotices");
                    type.AddMemberName("NewsNotices");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 120:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<RalmeMex.Pages.HomeNoticeItem>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_120_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_120_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 121:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_121_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_121_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_121_Collection);

                    xamlType = type;
                    break;
                }
                case 122:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_122_HomeNoticeItem);
                    type.AddMemberName("Tag");
                    type.AddMemberName("Title");
                    type.AddMemberName("Date");
                    type.AddMemberName("Url");
                    type.AddMemberName("Cover");
                    type.AddMemberName("PositionLabel");
                    type.AddMemberName("CoverLabel");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 123:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    type.Activator = new Activator(Activate_123_RadioButtons);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_123_RadioButtons);
                    type.SetContentPropertyName("Microsoft.UI.Xaml.Controls.RadioButtons.Items");
                    type.AddMemberName("Items");
                    type.AddMemberName("MaxColumns");
                    type.AddMemberName("Header");
                    type.AddMemberName("HeaderTemplate");
                    type.AddMemberName("ItemTemplate");
                    type.AddMemberName("ItemsSource");
                    type.AddMemberName("SelectedIndex");
                    type.AddMemberName("SelectedItem");
                    xamlType = type;
                    break;
                }
                case 124:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.Activator = new Activator(Activate_124_HomeSettingDialog);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_124_HomeSettingDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 125:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_125_DalnolixCompatibilityDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 126:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_126_LaunchErrorDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 127:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_127_LdiffRollbackDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 128:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_128_LdiffUpdateDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 129:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_129_LicenseDetailsDialog);
                    type.AddMemberName("LicenseInvalid");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 130:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_130_LicenseDialog);
                    type.AddMemberName("Succeeded");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 131:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("RalmeMex.Frameworks.WindowEx"));
                    type.Activator = new Activator(Activate_131_LoginWindow);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_131_LoginWindow);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 132:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_132_MacroMarketPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_132_MacroMarketPage);
                    type.AddMemberName("Cards");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 133:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<RalmeMex.Pages.MacroCardModel>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_133_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_133_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 134:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_134_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_134_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_134_Collection);

                    xamlType = type;
                    break;
                }
                case 135:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_135_MacroCardModel);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_135_MacroCardModel);
                    type.AddMemberName("Id");
                    type.AddMemberName("Name");
                    type.AddMemberName("Summary");
                    type.AddMemberName("Script");
                    type.AddMemberName("Author");
                    type.AddMemberName("Date");
                    type.AddMemberName("AuthorLabel");
                    type.AddMemberName("ScriptPreview");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 136:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.FrameworkElement"));
                    type.Activator = new Activator(Activate_136_ItemsRepeater);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_136_ItemsRepeater);
                    type.SetContentPropertyName("Microsoft.UI.Xaml.Controls.ItemsRepeater.ItemTemplate");
                    type.AddMemberName("ItemTemplate");
                    type.AddMemberName("Layout");
                    type.AddMemberName("ItemsSource");
                    type.AddMemberName("Background");
                    type.AddMemberName("HorizontalCacheLength");
                    type.AddMemberName("ItemTransitionProvider");
                    type.AddMemberName("ItemsSourceView");
                    type.AddMemberName("VerticalCacheLength");
                    xamlType = type;
                    break;
                }
                case 137:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_137_Layout);
                    type.AddMemberName("IndexBasedLayoutOrientation");
                    xamlType = type;
                    break;
                }
                case 138:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_138_ItemCollectionTransitionProvider);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 139:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_139_ItemsSourceView);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 140:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.VirtualizingLayout"));
                    type.Activator = new Activator(Activate_140_UniformGridLayout);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_140_UniformGridLayout);
                    type.AddMemberName("MinItemWidth");
                    type.AddMemberName("MinItemHeight");
                    type.AddMemberName("MinRowSpacing");
                    type.AddMemberName("MinColumnSpacing");
                    type.AddMemberName("ItemsStretch");
                    type.AddMemberName("ItemsJustification");
                    type.AddMemberName("MaximumRowsOrColumns");
                    type.AddMemberName("Orientation");
                    xamlType = type;
                    break;
                }
                case 141:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Layout"));
                    type.Activator = new Activator(Activate_141_VirtualizingLayout);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_141_VirtualizingLayout);
                    xamlType = type;
                    break;
                }
                case 142:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_142_UniformGridLayoutItemsStretch);
                    type.AddEnumValue("None", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsStretch.None);
                    type.AddEnumValue("Fill", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsStretch.Fill);
                    type.AddEnumValue("Uniform", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsStretch.Uniform);

                    xamlType = type;
                    break;
                }
                case 143:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_143_UniformGridLayoutItemsJustification);
                    type.AddEnumValue("Start", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsJustification.Start);
                    type.AddEnumValue("Center", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsJustification.Center);
                    type.AddEnumValue("End", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsJustification.End);
                    type.AddEnumValue("SpaceAround", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsJustification.SpaceAround);
                    type.AddEnumValue("SpaceBetween", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsJustification.SpaceBetween);
                    type.AddEnumValue("SpaceEvenly", global::Microsoft.UI.Xaml.Controls.UniformGridLayoutItemsJustification.SpaceEvenly);

                    xamlType = type;
                    break;
                }
                case 144:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 145:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_145_IndexBasedLayoutOrientation);
                    type.AddEnumValue("None", global::Microsoft.UI.Xaml.Controls.IndexBasedLayoutOrientation.None);
                    type.AddEnumValue("TopToBottom", global::Microsoft.UI.Xaml.Controls.IndexBasedLayoutOrientation.TopToBottom);
                    type.AddEnumValue("LeftToRight", global::Microsoft.UI.Xaml.Controls.IndexBasedLayoutOrientation.LeftToRight);

                    xamlType = type;
                    break;
                }
                case 146:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_146_MarketPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_146_MarketPage);
                    type.AddMemberName("Cards");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 147:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<RalmeMex.Pages.MarketCardModel>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_147_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_147_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 148:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_148_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_148_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_148_Collection);

                    xamlType = type;
                    break;
                }
                case 149:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_149_MarketCardModel);
                    type.AddMemberName("Id");
                    type.AddMemberName("Name");
                    type.AddMemberName("KindLabel");
                    type.AddMemberName("VersionLabel");
                    type.AddMemberName("Summary");
                    type.AddMemberName("SizeLabel");
                    type.AddMemberName("AuthorLabel");
                    type.AddMemberName("CategoryLabel");
                    type.AddMemberName("KindVisibility");
                    type.AddMemberName("CategoryVisibility");
                    type.AddMemberName("PreviewUrl");
                    type.AddMemberName("OfficialLabel");
                    type.AddMemberName("RemoveLabel");
                    type.AddMemberName("EnabledLabel");
                    type.AddMemberName("DisabledLabel");
                    type.AddMemberName("OfficialVisibility");
                    type.AddMemberName("Adult");
                    type.AddMemberName("AdultVisibility");
                    type.AddMemberName("PrimaryVisibility");
                    type.AddMemberName("PrimaryText");
                    type.AddMemberName("RemoveVisibility");
                    type.AddMemberName("ToggleVisibility");
                    type.AddMemberName("Installed");
                    type.AddMemberName("IsIdle");
                    type.AddMemberName("Enabled");
                    type.AddMemberName("Progress");
                    type.AddMemberName("ProgressVisibility");
                    type.AddMemberName("StatusText");
                    type.AddMemberName("PreviewImage");
                    type.AddMemberName("PreviewVisibility");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 150:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_150_ModMarketPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_150_ModMarketPage);
                    type.AddMemberName("Cards");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 151:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    type.Activator = new Activator(Activate_151_ModOverlayWindow);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_151_ModOverlayWindow);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 152:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.Activator = new Activator(Activate_152_ModPublishDialog);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_152_ModPublishDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 153:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_153_NoticeDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 154:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_154_PluginPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_154_PluginPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 155:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_155_QaPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_155_QaPage);
                    type.AddMemberName("Groups");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 156:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<RalmeMex.Models.QaGroup>"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_156_ObservableCollection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_156_ObservableCollection);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 157:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.Activator = new Activator(Activate_157_Collection);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_157_Collection);
                    type.CollectionAdd = new AddToCollection(VectorAdd_157_Collection);

                    xamlType = type;
                    break;
                }
                case 158:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_158_QaGroup);
                    type.AddMemberName("Title");
                    type.AddMemberName("Hint");
                    type.AddMemberName("Items");
                    type.AddMemberName("IsExpanded");
                    type.AddMemberName("CountLabel");
                    type.AddMemberName("HasHint");
                    type.AddMemberName("HintVisibility");
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 159:
                {
                    var type = new XamlUserType(this, typeName, userType, null);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_159_IReadOnlyList);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 160:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_160_ServerSwitchCompleteDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 161:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_161_ServerSwitchPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_161_ServerSwitchPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 162:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_162_AboutSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_162_AboutSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 163:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_163_AchievementPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_163_AchievementPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 164:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_164_AdvancedSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_164_AdvancedSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 165:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_165_AppearanceSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_165_AppearanceSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 166:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_166_DeveloperSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_166_DeveloperSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 167:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_167_DocumentSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_167_DocumentSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 168:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_168_EasterEggPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_168_EasterEggPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 169:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_169_GameSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_169_GameSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 170:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_170_GeneralSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_170_GeneralSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 171:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_171_LaunchSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_171_LaunchSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 172:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_172_NoticeSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_172_NoticeSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 173:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_173_ScreenshotSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_173_ScreenshotSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 174:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_174_ServiceStatusPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_174_ServiceStatusPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 175:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_175_SponsorSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_175_SponsorSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 176:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_176_StorageSettingPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_176_StorageSettingPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 177:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItemBase"));
                    type.Activator = new Activator(Activate_177_NavigationViewItemHeader);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_177_NavigationViewItemHeader);
                    xamlType = type;
                    break;
                }
                case 178:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    type.Activator = new Activator(Activate_178_SettingsPage);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_178_SettingsPage);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 179:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    type.Activator = new Activator(Activate_179_SponsorCard);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_179_SponsorCard);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 180:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_180_SponsorDialog);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 181:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_181_SponsorTopmostWindow);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 182:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 183:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.FrameworkElement"));
                    type.Activator = new Activator(Activate_183_TaskbarIcon);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_183_TaskbarIcon);
                    type.AddMemberName("NoLeftClickDelay");
                    type.AddMemberName("ToolTipText");
                    type.AddMemberName("TrayIcon");
                    type.AddMemberName("IsCreated");
                    type.AddMemberName("IsDisposed");
                    type.AddMemberName("SupportsCustomToolTips");
                    type.AddMemberName("DoubleClickCommand");
                    type.AddMemberName("DoubleClickCommandParameter");
                    type.AddMemberName("LeftClickCommand");
                    type.AddMemberName("LeftClickCommandParameter");
                    type.AddMemberName("RightClickCommand");
                    type.AddMemberName("RightClickCommandParameter");
                    type.AddMemberName("MiddleClickCommand");
                    type.AddMemberName("MiddleClickCommandParameter");
                    type.AddMemberName("MenuActivation");
                    type.AddMemberName("ContextMenuMode");
                    type.AddMemberName("IconSource");
                    type.AddMemberName("PopupActivation");
                    type.AddMemberName("TrayPopup");
                    type.AddMemberName("TrayPopupResolved");
                    type.AddMemberName("PopupPlacement");
                    type.AddMemberName("PopupOffset");
                    type.AddMemberName("Id");
                    type.AddMemberName("CustomName");
                    type.AddMemberName("Icon");
                    type.AddMemberName("TrayToolTip");
                    type.AddMemberName("TrayToolTipResolved");
                    type.AddMemberName("ParentTaskbarIcon");
                    xamlType = type;
                    break;
                }
                case 184:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_184_TrayIcon);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 185:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_185_PopupActivationMode);
                    type.AddEnumValue("LeftClick", global::H.NotifyIcon.Core.PopupActivationMode.LeftClick);
                    type.AddEnumValue("RightClick", global::H.NotifyIcon.Core.PopupActivationMode.RightClick);
                    type.AddEnumValue("DoubleClick", global::H.NotifyIcon.Core.PopupActivationMode.DoubleClick);
                    type.AddEnumValue("LeftOrRightClick", global::H.NotifyIcon.Core.PopupActivationMode.LeftOrRightClick);
                    type.AddEnumValue("LeftOrDoubleClick", global::H.NotifyIcon.Core.PopupActivationMode.LeftOrDoubleClick);
                    type.AddEnumValue("MiddleClick", global::H.NotifyIcon.Core.PopupActivationMode.MiddleClick);
                    type.AddEnumValue("All", global::H.NotifyIcon.Core.PopupActivationMode.All);
                    type.AddEnumValue("None", global::H.NotifyIcon.Core.PopupActivationMode.None);

                    xamlType = type;
                    break;
                }
                case 186:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_186_ContextMenuMode);
                    type.AddEnumValue("PopupMenu", global::H.NotifyIcon.ContextMenuMode.PopupMenu);
                    type.AddEnumValue("SecondWindow", global::H.NotifyIcon.ContextMenuMode.SecondWindow);
                    type.AddEnumValue("ActiveWindow", global::H.NotifyIcon.ContextMenuMode.ActiveWindow);

                    xamlType = type;
                    break;
                }
                case 187:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 188:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 189:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_189_Guid);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 190:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.MarshalByRefObject"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_190_Icon);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
                case 191:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_191_MarshalByRefObject);

                    xamlType = type;
                    break;
                }
                case 192:
                {
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                }
                case 193:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("RalmeMex.Frameworks.WindowEx"));
                    type.Activator = new Activator(Activate_193_SystemTrayWindow);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_193_SystemTrayWindow);
                    type.SetIsLocalType();
                    xamlType = type;
                    break;
                }
                case 194:
                {
                    var type = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    type.Activator = new Activator(Activate_194_TreeViewNode);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_194_TreeViewNode);
                    type.AddMemberName("Children");
                    type.AddMemberName("Content");
                    type.AddMemberName("Depth");
                    type.AddMemberName("HasChildren");
                    type.AddMemberName("HasUnrealizedChildren");
                    type.AddMemberName("IsExpanded");
                    type.AddMemberName("Parent");
                    type.SetIsBindable();
                    xamlType = type;
                    break;
                }
                case 195:
                {
                    var type = new XamlUserType(this, typeName, userType, null);
                    type.StaticInitializer = new StaticInitializer(StaticInitializer_195_IList);
                    type.CollectionAdd = new AddToCollection(VectorAdd_195_IList);
                    type.SetIsReturnTypeStub();
                    xamlType = type;
                    break;
                }
            }
            return xamlType;
        }
    }
}
