/*
 * Code-behind for a Pane that, when constructed, shows a GIF from the application's Images folder,
 * centered in a Windows Forms picture box.
 */
using System;
using System.Windows.Controls;
using System.Windows.Forms;
using LangResource;
using ProUI.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// SettingPane.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingPane : Pane
    {
        public SettingPane()
        {
            // Bitmapの生成
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Images", "MGW_icon", "loading_all.gif"));
            InitializeComponent();

            // The picture box exists only after InitializeComponent, so the same bitmap is
            // assigned afterwards as both placeholder and displayed image.
            pictureBox.InitialImage = bmp;
            pictureBox.Image = bmp;
            pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
        }
    }
}
