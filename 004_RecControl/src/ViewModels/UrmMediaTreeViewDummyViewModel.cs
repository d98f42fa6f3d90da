/*
 * Adds nothing to UrmMediaTreeViewItemViewModel, so only its type sets this item apart.
 */
namespace RecControl.ViewModels
{
    /// <summary>
    /// 外部メディアツリーで、未取得の子要素があることを示すダミー項目
    /// </summary>
    public class UrmMediaTreeViewDummyViewModel : UrmMediaTreeViewItemViewModel
    {
        public UrmMediaTreeViewDummyViewModel() : base() { }
    }
}
