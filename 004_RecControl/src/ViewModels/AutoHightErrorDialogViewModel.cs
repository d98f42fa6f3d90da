/*
 * Reuses the error dialog view model unchanged under a separate type.
 */
using RecControl.MVVM;

namespace RecControl.ViewModels
{
    class AutoHightErrorDialogViewModel : ErrorDialogViewModel
    {
        public AutoHightErrorDialogViewModel()
            : base()
        {
        }
    }
}
