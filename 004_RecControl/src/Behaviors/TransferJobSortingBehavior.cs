/*
 * Applies DataGridSortingBehavior to rows of TransferJobListItemViewModel without adding anything
 * of its own.
 */
using RecControl.ViewModels;

namespace RecControl.Behaviors
{
    public class TransferJobSortingBehavior : DataGridSortingBehavior<TransferJobListItemViewModel>
    {
    }
}
