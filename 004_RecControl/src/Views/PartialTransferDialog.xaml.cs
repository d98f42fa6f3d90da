/*
 * Partial-transfer window that shows the loading GIF centered and gives its text boxes
 * select-all-on-focus behaviour. The two text box handlers work together: a first click on an
 * unfocused box only focuses it, the focus handler then selects all its text, and because the
 * click was swallowed it does not place a caret that would replace that selection.
 */
using ProUI.Controls;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using DrawingImage = System.Drawing.Image;
using DrawingBitmap = System.Drawing.Bitmap;
using DrawingRect = System.Drawing.Rectangle;
using TextBox = System.Windows.Controls.TextBox;
using System.IO;

namespace RecControl.Views
{
    /// <summary>
    /// PartialTransferDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class PartialTransferDialog : CustomWindow
    {
        public PartialTransferDialog()
        {
            // loading_all.gifを変数に読み込む
            string fullPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Images", "MGW_icon", "loading_all.gif"); //gifファイルのパス
            DrawingBitmap drowingImage = new DrawingBitmap(fullPath); //gifファイルを読み込んでインデックス0の画像を作る

            InitializeComponent();

            // 画面表示時に読み込んだ画像を表示させる
            pictureBox.InitialImage = drowingImage;
            pictureBox.Image = drowingImage;
            // CenterImage draws the GIF at its own size, centered in the box.
            pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;

            // 画面を閉じたときに読み込んだ画像を解放する
            Closed += (s, e) =>
            {
                pictureBox.Image = null;
                pictureBox.InitialImage = null;
                drowingImage.Dispose();
            };
        }

        /// <summary>
        /// TextBoxのGotFocusイベント
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // Empty text is skipped, since there is nothing to select.
                if (!string.IsNullOrEmpty(textBox.Text))
                {
                    textBox.SelectAll();
                }
            }
        }
        /// <summary>
        /// TextBoxのPreviewMouseDownイベント
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Only a click on an unfocused box is swallowed; once the box has focus, clicks reach
            // it normally and can place the caret.
            if (textBox != null && !textBox.IsFocused)
            {
                e.Handled = true;
                textBox.Focus();
            }
        }
    }
}
