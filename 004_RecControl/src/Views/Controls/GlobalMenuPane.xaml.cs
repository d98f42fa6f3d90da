/*
 * Code-behind for a Pane whose constructor only builds the content declared in its XAML.
 */
using System.Windows;
using LangResource;
using ProUI.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// GlobalMenuPane.xaml の相互作用ロジック
    /// </summary>
    public partial class GlobalMenuPane : Pane
    {
        public GlobalMenuPane()
        {
            InitializeComponent();
        }
    }
}
