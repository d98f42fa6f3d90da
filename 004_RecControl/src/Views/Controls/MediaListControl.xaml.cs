/*
 * Rebuilds the data grid's context menu each time it opens, using the MediaListControlViewModel
 * set as the grid's DataContext. Menu items are created in code and bound to the view model's
 * commands, so the offered actions follow the current selection. When the sender is not a grid,
 * there is no current directory, or the source element has no menu to fill, opening is cancelled.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using RecControl.ViewModels;
using LangResource;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// MediaListControl.xaml の相互作用ロジック
    /// </summary>
    public partial class MediaListControl : UserControl
    {
        public MediaListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting Handled cancels the opening, so each guard below suppresses the menu instead of
        /// showing items from an earlier opening.
        /// </summary>
        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!(sender is DataGrid dg))
            {
                e.Handled = true;
                return;
            }

            // Without a current directory none of the commands has a folder to act on, so no menu
            // appears.
            if (!(dg.DataContext is MediaListControlViewModel vm) ||
                string.IsNullOrEmpty(vm.CurrentDirectory))
            {
                e.Handled = true;
                return;
            }

            if (!(e.Source is FrameworkElement fe) ||
                fe.ContextMenu is null)
            {
                e.Handled = true;
                return;
            }

            var menues = new List<MenuItem>();
            // Delete appears only when at least one selected entry is a file. Rename also needs
            // exactly one selected entry, counting folders too: one file plus one folder gives
            // delete but not rename.
            if (vm.SelectedFileInfoCollection.Any(x => x.Type == FileSystemType.File)) {
                menues.Add(new MenuItem()
                {
                    Header = XmlResources.GetXmlResources().MediaListDeleteContextMenu,
                    Command = vm.DeleteConfirmCommand
                });

                if (vm.SelectedFileInfoCollection.Count() == 1)
                {
                    menues.Add(new MenuItem()
                    {
                        Header = XmlResources.GetXmlResources().MediaListRenameContextMenu,
                        Command = vm.RenameConfirmCommand
                    });
                }
            }

            menues.Add(new MenuItem()
            {
                Header = XmlResources.GetXmlResources().MediaListNewFolderContextMenu,
                Command = vm.NewFolderConfirmCommand
            });

            menues.Add(new MenuItem()
            {
                Header = XmlResources.GetXmlResources().MediaListAllSelectContextMenu,
                Command = vm.SelectAllItemCommand
            });

            menues.Add(new MenuItem()
            {
                Header = XmlResources.GetXmlResources().MediaListRefreshContextMenu,
                Command = vm.RefreshCommand
            });

            // The existing ContextMenu is refilled on every opening, so it is cleared first to
            // keep items from piling up.
            fe.ContextMenu.Items.Clear();
            foreach (var menu in menues)
            {
                fe.ContextMenu.Items.Add(menu);
            }
        }
    }
}
