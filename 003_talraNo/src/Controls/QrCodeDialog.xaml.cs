/*
 * Code-behind for a dialog whose constructor loads its XAML content, then passes the instance to
 * InitInstanceCounter.
 */
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml.Media.Imaging;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Constants;
using _talraNo.Convertors;
using _talraNo.Data.SessionDataServices;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Platform;

namespace _talraNo.Controls;
public sealed partial class QrCodeDialog : ReactiveQrCodeDialog
{
    public QrCodeDialog()
    {
        // Runs first so the XAML elements exist before the instance is passed on.
        this.InitializeComponent();
        this.InitInstanceCounter<QrCodeDialog>(this);
    }
}
