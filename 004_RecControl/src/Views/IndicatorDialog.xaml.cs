/*
 * Busy-indicator window that loads a GIF from the application's Images folder into a WinForms
 * picture box and releases the bitmap when the window closes.
 */
using ProUI.Controls;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using DrawingImage = System.Drawing.Image;
using DrawingBitmap = System.Drawing.Bitmap;
using DrawingRect = System.Drawing.Rectangle;
using System.IO;

namespace RecControl.Views
{
    /// <summary>
    /// IndicatorDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class IndicatorDialog : CustomWindow
    {
        public IndicatorDialog()
        {
            // loading_all.gifを変数に読み込む
            string fullPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Images", "MGW_icon", "loading_all.gif"); //gifファイルのパス
            // The bitmap is created before InitializeComponent, so a missing or unreadable file
            // throws from the constructor before any controls exist.
            DrawingBitmap drowingImage = new DrawingBitmap(fullPath); //gifファイルを読み込んでインデックス0の画像を作る

            InitializeComponent();

            // 画面表示時に読み込んだ画像を表示させる
            pictureBox.InitialImage = drowingImage;
            pictureBox.Image = drowingImage;

            // 画面を閉じたときに読み込んだ画像を解放する
            Closed += (sender, e) =>
            {
                pictureBox.Image = null;
                pictureBox.InitialImage = null;
                // Both picture box references are cleared before Dispose so the control no longer
                // holds the disposed bitmap.
                drowingImage.Dispose();
            };
        }
    }
}
