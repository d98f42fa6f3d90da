/*
 * Code-behind for a horizontal slider that starts at the value 10 once its XAML is loaded.
 */
using ProUI.Controls;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// ShuttleSliderControl.xaml の相互作用ロジック
    /// </summary>
    public partial class ShuttleSliderControl : HorizontalSimpleSlider
    {
        public ShuttleSliderControl()
        {
            InitializeComponent();
            Value = 10;
        }
    }
}
