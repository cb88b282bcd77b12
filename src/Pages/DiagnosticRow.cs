/*
 * Wraps one DiagnosticItem for data binding, turning its level, tip and fix options into brushes,
 * visibilities and button text. It also adds per-row state for an in-progress fix, the last fix
 * result and the row width. The page swaps in new items through Update, which raises a change for
 * every property at once, while the setters and fix-result methods raise only the properties they
 * affect.
 */
using System;
using System.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using RalmeMex.Models;
using RalmeMex.Models.Service;

namespace RalmeMex.Pages;

public sealed class DiagnosticRow : INotifyPropertyChanged
{
    private static readonly SolidColorBrush PassBrush = new(Windows.UI.Color.FromArgb(0xFF, 0x0F, 0x7B, 0x0F));
    private static readonly SolidColorBrush WarnBrush = new(Windows.UI.Color.FromArgb(0xFF, 0xB9, 0x7A, 0x00));
    private static readonly SolidColorBrush FailBrush = new(Windows.UI.Color.FromArgb(0xFF, 0xC4, 0x2B, 0x1C));
    private static readonly SolidColorBrush InfoBrush = new(Windows.UI.Color.FromArgb(0xFF, 0x00, 0x78, 0xD4));
    private static readonly SolidColorBrush IdleBrush = new(Windows.UI.Color.FromArgb(0xFF, 0x8A, 0x8A, 0x8A));
    private DiagnosticItem _item;
    private bool _fixing;
    private double _rowWidth;
    private string _fixResultText = string.Empty;
    private bool _fixResultOk = true;

    public DiagnosticRow(DiagnosticItem item)
    {
        _item = item;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public DiagnosticItem Item => _item;

    public string Id => _item.Id;

    public string Title => _item.Title;

    public string Detail => _item.Detail;

    public string Tip => _item.Tip ?? string.Empty;

    public Visibility TipVisibility => string.IsNullOrEmpty(_item.Tip) ? Visibility.Collapsed : Visibility.Visible;

    /// <summary>
    /// Any level outside the four named ones falls back to the idle brush.
    /// </summary>
    public Brush LevelBrush => _item.Level switch
    {
        DiagnosticLevel.Pass => PassBrush,
        DiagnosticLevel.Warn => WarnBrush,
        DiagnosticLevel.Fail => FailBrush,
        DiagnosticLevel.Info => InfoBrush,
        _ => IdleBrush
    };

    /// <summary>
    /// A navigation target wins over FixLabel, so such rows always show the go-to-fix text; whether
    /// the button shows at all depends only on CanFix.
    /// </summary>
    public string ButtonText => _item.NavigateTo != null
        ? Lang.Diag_GoFix
        : (_item.FixLabel ?? Lang.Diag_Fix);

    public Visibility ButtonVisibility => _item.CanFix ? Visibility.Visible : Visibility.Collapsed;

    public bool ButtonEnabled => !_fixing;

    public bool IsFixing
    {
        get => _fixing;
        set
        {
            if (_fixing == value) return;
            _fixing = value;
            // ButtonEnabled is the only property derived from _fixing, so it is the one change
            // raised.
            Raise(nameof(ButtonEnabled));
        }
    }

    public string FixResultText => _fixResultText;

    public Visibility FixResultVisibility => string.IsNullOrEmpty(_fixResultText)
        ? Visibility.Collapsed
        : Visibility.Visible;

    /// <summary>
    /// Reuses the Pass and Fail level brushes to colour a fix outcome.
    /// </summary>
    public Brush FixResultBrush => _fixResultOk ? PassBrush : FailBrush;

    public void SetFixResult(string message, bool ok)
    {
        _fixResultText = message;
        _fixResultOk = ok;
        Raise(nameof(FixResultText));
        Raise(nameof(FixResultVisibility));
        Raise(nameof(FixResultBrush));
    }

    public void ClearFixResult()
    {
        // There is nothing to raise when the text is already empty; the brush is left as it is
        // because it is hidden along with the text.
        if (_fixResultText.Length == 0) return;
        _fixResultText = string.Empty;
        Raise(nameof(FixResultText));
        Raise(nameof(FixResultVisibility));
    }

    public void Update(DiagnosticItem item)
    {
        _item = item;
        // A null property name tells binding clients that every property changed, since any
        // item-derived value may now differ.
        Raise(null);
    }

    public double RowWidth
    {
        get => _rowWidth;
        set
        {
            // Changes under half a unit are ignored, so repeated layout passes with nearly equal
            // widths do not re-raise RowWidth.
            if (Math.Abs(_rowWidth - value) < 0.5) return;
            _rowWidth = value;
            Raise(nameof(RowWidth));
        }
    }

    private void Raise(string? name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
