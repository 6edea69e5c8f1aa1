// Stand-in for the MaterialDesignThemes package (not served by any registry here): only the
// types and members that ZENTAVIO uses, drawn with plain WPF controls. Icon art is not shipped.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        HomeOutline, Home, ListStatus, ListBox, OfficeBuildingOutline, OfficeBuilding, FolderPlusOutline, FolderPlus,
        CartOutline, Cart, AccountGroupOutline, AccountGroup, QrCode, QrcodeScan, SettingsOutline, Settings,
        AboutOutline, About, Import, ImportExport, ImportantDevices, ExitToApp, AlertCircle, Alert, CheckCircle,
        MessageText, ArrowLeft, DotsVertical, Cog
    }

    /// <summary>Draws a blank placeholder of its size in place of the icon.</summary>
    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(PackIconKind), typeof(PackIcon));

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }

        public PackIcon()
        {
            Width = 24;
            Height = 24;
        }
    }

    public enum DrawerHostOpenMode { Modal }

    /// <summary>Shows its content, and the left drawer content over it while IsLeftDrawerOpen.</summary>
    public class DrawerHost : ContentControl
    {
        public static readonly DependencyProperty LeftDrawerContentProperty =
            DependencyProperty.Register(nameof(LeftDrawerContent), typeof(object), typeof(DrawerHost));

        public static readonly DependencyProperty IsLeftDrawerOpenProperty =
            DependencyProperty.Register(nameof(IsLeftDrawerOpen), typeof(bool), typeof(DrawerHost),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty OpenModeProperty =
            DependencyProperty.Register(nameof(OpenMode), typeof(DrawerHostOpenMode), typeof(DrawerHost));

        public object LeftDrawerContent
        {
            get => GetValue(LeftDrawerContentProperty);
            set => SetValue(LeftDrawerContentProperty, value);
        }

        public bool IsLeftDrawerOpen
        {
            get => (bool)GetValue(IsLeftDrawerOpenProperty);
            set => SetValue(IsLeftDrawerOpenProperty, value);
        }

        public DrawerHostOpenMode OpenMode
        {
            get => (DrawerHostOpenMode)GetValue(OpenModeProperty);
            set => SetValue(OpenModeProperty, value);
        }

        /// <summary>
        /// OpenMode is stored but never read, and the drawer just toggles visibility with no
        /// overlay or click-away closing, unlike MaterialDesign's DrawerHost, which dims the
        /// content and closes on a click outside.
        /// </summary>
        static DrawerHost()
        {
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            var drawer = new FrameworkElementFactory(typeof(Border));
            drawer.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            drawer.SetValue(Border.BackgroundProperty, new DynamicResourceExtension("MaterialDesignPaper"));
            drawer.SetBinding(VisibilityProperty, new Binding(nameof(IsLeftDrawerOpen))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });
            var drawerContent = new FrameworkElementFactory(typeof(ContentPresenter));
            drawerContent.SetBinding(ContentPresenter.ContentProperty,
                new Binding(nameof(LeftDrawerContent)) { RelativeSource = RelativeSource.TemplatedParent });
            drawer.AppendChild(drawerContent);
            grid.AppendChild(drawer);
            TemplateProperty.OverrideMetadata(typeof(DrawerHost),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(DrawerHost)) { VisualTree = grid }));
        }
    }

    public enum ColorZoneMode { PrimaryMid, PrimaryLight }

    /// <summary>
    /// Mode is ignored and no brush is applied, unlike MaterialDesign's ColorZone, which paints the
    /// primary colour for its mode.
    /// </summary>
    public class ColorZone : ContentControl
    {
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register(nameof(Mode), typeof(ColorZoneMode), typeof(ColorZone));

        public ColorZoneMode Mode
        {
            get => (ColorZoneMode)GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }
    }

    public enum PopupBoxPlacementMode { BottomAndAlignRightEdges }

    /// <summary>A toggle button that opens its content in a popup.</summary>
    public class PopupBox : ContentControl
    {
        public static readonly DependencyProperty PlacementModeProperty =
            DependencyProperty.Register(nameof(PlacementMode), typeof(PopupBoxPlacementMode), typeof(PopupBox));

        public static readonly DependencyProperty StaysOpenProperty =
            DependencyProperty.Register(nameof(StaysOpen), typeof(bool), typeof(PopupBox));

        public PopupBoxPlacementMode PlacementMode
        {
            get => (PopupBoxPlacementMode)GetValue(PlacementModeProperty);
            set => SetValue(PlacementModeProperty, value);
        }

        public bool StaysOpen
        {
            get => (bool)GetValue(StaysOpenProperty);
            set => SetValue(StaysOpenProperty, value);
        }

        static PopupBox()
        {
            var panel = new FrameworkElementFactory(typeof(Grid));
            var toggle = new FrameworkElementFactory(typeof(ToggleButton), "PART_Toggle");
            // The toggle shows a text glyph where MaterialDesign shows a DotsVertical icon, and
            // PlacementMode is ignored: the popup always opens below.
            toggle.SetValue(ContentControl.ContentProperty, "⋮");
            panel.AppendChild(toggle);
            var popup = new FrameworkElementFactory(typeof(Popup));
            popup.SetValue(Popup.PlacementProperty, System.Windows.Controls.Primitives.PlacementMode.Bottom);
            popup.SetBinding(Popup.StaysOpenProperty, new Binding(nameof(StaysOpen)) { RelativeSource = RelativeSource.TemplatedParent });
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { ElementName = "PART_Toggle", Mode = BindingMode.TwoWay });
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new DynamicResourceExtension("MaterialDesignPaper"));
            border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            popup.AppendChild(border);
            panel.AppendChild(popup);
            TemplateProperty.OverrideMetadata(typeof(PopupBox),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(PopupBox)) { VisualTree = panel }));
        }
    }

    public static class DialogHost
    {
        /// <summary>
        /// Without a DialogHost control to handle it, this command does nothing in the stub.
        /// </summary>
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand(nameof(CloseDialogCommand), typeof(DialogHost));
    }

    public enum BaseTheme { Light, Dark }

    public class Theme
    {
        public BaseTheme Base { get; private set; }

        public void SetBaseTheme(BaseTheme baseTheme) => Base = baseTheme;
    }

    /// <summary>Switches the light/dark brushes of the application's resources.</summary>
    public class PaletteHelper
    {
        public Theme GetTheme()
        {
            var theme = new Theme();
            if (Application.Current.Resources["MaterialDesignPaper"] is SolidColorBrush paper && paper.Color == Colors.Black)
                theme.SetBaseTheme(BaseTheme.Dark);
            return theme;
        }

        public void SetTheme(Theme theme)
        {
            bool dark = theme.Base == BaseTheme.Dark;
            // Only two brushes change here, whereas MaterialDesign's PaletteHelper swaps the whole
            // palette.
            Application.Current.Resources["MaterialDesignPaper"] = new SolidColorBrush(dark ? Colors.Black : Colors.White);
            Application.Current.Resources["MaterialDesignBody"] = new SolidColorBrush(dark ? Colors.White : Colors.Black);
        }
    }
}
