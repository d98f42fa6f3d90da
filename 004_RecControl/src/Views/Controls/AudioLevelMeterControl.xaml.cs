/*
 * Draws a level meter as a column of gray or white rectangles inside MemoryStack and lights them
 * according to a value. Setting MeterCount rebuilds the rectangles through CreateMeter. Each
 * rectangle is named "Meter" plus a number, and the first one added gets the highest number.
 * Setting MeterValue recolors every rectangle by parsing the number back out of its name and
 * comparing it with CalcMeter. Rebuilding leaves all rectangles gray until MeterValue is set
 * again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// AudioLevelMeterControl.xaml の相互作用ロジック
    /// </summary>
    public partial class AudioLevelMeterControl : UserControl
    {
        /// <summary>
        /// メーター値
        /// </summary>
        private int meterValue;

        /// <summary>
        /// メーター数
        /// </summary>
        private int meterCount;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AudioLevelMeterControl()
        {
            InitializeComponent();
            // Goes through the property setter, so the rectangles are built here, before layout
            // has given the control any ActualHeight.
            MeterCount = 10; // デフォルトメーター数
            meterValue = 0;
            MeterMaxValue = 100;

        }

        /// <summary>
        /// メーター値
        /// </summary>
        public int MeterValue
        {
            get
            {
                return meterValue;
            }
            set
            {
                meterValue = value;
                // Only Rectangle children are recolored, and each must carry the "Meter<number>"
                // name set in CreateMeter, because int.Parse reads that number.
                foreach (var child in MemoryStack.Children)
                {
                    if (child is Rectangle)
                    {
                        Rectangle rect = child as Rectangle;
                        // Rectangles numbered from 1 up to the lit count turn white; a lit count
                        // of 0 leaves every rectangle gray.
                        if (int.Parse(rect.Name.Replace("Meter", string.Empty)) <= CalcMeter())
                        {
                            rect.Fill = Brushes.White;
                        }
                        else
                        {
                            rect.Fill = Brushes.Gray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// メーター最大値
        /// </summary>
        public int MeterMaxValue { get; set; }

        /// <summary>
        /// メータ数
        /// </summary>
        public int MeterCount
        {
            get
            {
                return meterCount;
            }
            set
            {
                meterCount = value;
                // Replaces all rectangles, so any lit state is lost until MeterValue is set again.
                CreateMeter();
            }
        }

        /// <summary>
        /// レベルメーター作成
        /// </summary>
        private void CreateMeter()
        {
            MemoryStack.Children.Clear();
            // With n rectangles and a 1-pixel gap between neighbours, n*h + (n-1) = ActualHeight
            // gives h. For example, 99 and 10 give 9. Before layout, (0+1)/10-1 = -0.9, which
            // Math.Max clamps to 0.
            var rectHeight = Math.Max(0, (this.ActualHeight + 1) / MeterCount - 1);
            string baseName = "Meter";
            for (int i = 0; i < MeterCount; i++)
            {
                Thickness margin = new Thickness(0, 0, 0, 1);
                // The last rectangle has no bottom margin, so gaps only fall between rectangles.
                if (i == MeterCount-1)
                {
                    margin = new Thickness(0, 0, 0, 0);
                }

                // Numbers run from MeterCount for i = 0 down to 1 for the last rectangle, so the
                // lowest numbers are the last ones stacked.
                var rect = new Rectangle()
                {
                    Height = rectHeight,
                    Name = $"{baseName}{MeterCount - i}",
                    Fill = Brushes.Gray,
                    Margin = margin
                    };

                MemoryStack.Children.Add(rect);
            }
        }

        /// <summary>
        /// メーター計算を行います
        /// </summary>
        /// <returns></returns>
        private int CalcMeter()
        {
            // Scales the value to a count of lit rectangles and truncates it. For example, 55 out
            // of 100 with 10 rectangles gives 5.5, which becomes 5.
            return (int)(((double)meterValue / MeterMaxValue) * MeterCount);
        }
    }
}
