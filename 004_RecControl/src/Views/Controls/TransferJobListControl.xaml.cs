/*
 * Code-behind for the transfer job list: the constructor shows a loading GIF in a Windows Forms
 * picture box, and a context menu handler rebuilds the menu each time it opens. The menu follows
 * the grid's TransferJobListControlViewModel: refresh is always offered, a re-transfer entry bound
 * to TransferCommand appears when any selected job has Error status, and cancel appears when any
 * selected job is InProgress or Waiting. Each entry uses a command taken straight from the view
 * model, so the menu keeps no state of its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using LangResource;
using RecControl.ViewModels;
using System;

namespace RecControl.Views.Controls
{
    /// <summary>
    /// TransferJobListControl.xaml の相互作用ロジック
    /// </summary>
    public partial class TransferJobListControl : UserControl
    {
        public TransferJobListControl()
        {
            // Bitmapの生成
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(System.IO.Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Images", "MGW_icon", "loading_all.gif"));
            InitializeComponent();

            pictureBox.InitialImage = bmp;
            pictureBox.Image = bmp;
            pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        }

        /// <summary>
        /// Runs before the menu opens and returns without changes if the sender is not a DataGrid,
        /// its DataContext is not the expected view model, or the event source is not a
        /// FrameworkElement.
        /// </summary>
        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            DataGrid dataGrid = sender as DataGrid;

            if (dataGrid == null)
            {
                return;
            }

            TransferJobListControlViewModel viewModel = dataGrid.DataContext as TransferJobListControlViewModel;

            if (viewModel == null)
            {
                return;
            }

            FrameworkElement element = e.Source as FrameworkElement;

            if (element == null)
            {
                return;
            }

            // The menu is created on first use on the element that raised the event, then reused
            // on later openings.
            if (element.ContextMenu == null)
            {
                element.ContextMenu = new System.Windows.Controls.ContextMenu();
            }

            List<System.Windows.Controls.MenuItem> items = new List<System.Windows.Controls.MenuItem>();

            items.Add(new System.Windows.Controls.MenuItem() { Header = XmlResources.GetXmlResources().JobListItemContextMenuRefresh, Command = viewModel.RefreshCommand });

            if (viewModel.SelectedTransferJobInfoCollection.Any(x => TransferJobStatus.Error == x.Status))
            {
                items.Add(new System.Windows.Controls.MenuItem() { Header = XmlResources.GetXmlResources().JobListItemContextMenuReTransfer, Command = viewModel.TransferCommand });
            }

            if (viewModel.SelectedTransferJobInfoCollection.Any(x => x.Status == TransferJobStatus.InProgress || x.Status == TransferJobStatus.Waiting))
            {
                items.Add(new System.Windows.Controls.MenuItem() { Header = XmlResources.GetXmlResources().JobListItemContextMenuTransferCancel, Command = viewModel.CancelTransferCommand });
            }

            // Clearing first stops items from earlier openings from piling up in the reused menu.
            element.ContextMenu.Items.Clear();

            foreach (MenuItem item in items)
            {
                element.ContextMenu.Items.Add(item);
            }

            if (element.ContextMenu.Items.Count < 1)
            {
                e.Handled = true;
            }
        }
    }
}
