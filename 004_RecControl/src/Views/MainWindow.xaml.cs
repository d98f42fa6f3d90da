/*
 * Main window code-behind: it restores the window position saved in settings and, once the window
 * has closed, disposes its DataContext when that object is IDisposable, so the view model can
 * release what it holds.
 */
using System;
using ProUI.Controls;
using RecControl.Properties;

namespace RecControl.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : CustomWindow
    {
        public MainWindow()
        {
            InitializeComponent();

            // 前回終了時のウィンドウ位置(ClosingDialogViewModelが保存する).
            this.Top = Settings.Default.WindowTop;
            this.Left = Settings.Default.WindowLeft;

            this.Closed += (sender, e) =>
            {
                var disposable = this.DataContext as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            };
        }
    }
}
