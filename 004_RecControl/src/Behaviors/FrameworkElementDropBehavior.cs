/*
 * Lets the playback pane and the RP pane accept dropped clips and passes the dropped item to the
 * inherited Command. DragEnter and DragOver choose the cursor effect from the DataContext type and
 * the data formats present. Drop then turns a FileInfoViewModel or RecordingControlViewModel
 * payload into a Tuple of name or path and TransferStatus. Drop does not check the server model
 * again; it relies on DragOver having refused unsupported data.
 */
using RecControl.ViewModels;
using System;
using System.Windows;
using Ingest.Device;
using RecControl.Models;

namespace RecControl.Behaviors
{
    public class FrameworkElementDropBehavior : CommandBehaviorBase<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Without AllowDrop the element receives no drag events at all.
            this.AssociatedObject.AllowDrop = true;
            this.AssociatedObject.PreviewDragEnter += OnAssociatedObjectPreviewDragEnter;
            this.AssociatedObject.PreviewDragOver += OnAssociatedObjectPreviewDragOver;
            this.AssociatedObject.PreviewDrop += OnAssociatedObjectPreviewDrop;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.PreviewDragEnter -= OnAssociatedObjectPreviewDragEnter;
            this.AssociatedObject.PreviewDragOver -= OnAssociatedObjectPreviewDragOver;
            this.AssociatedObject.PreviewDrop -= OnAssociatedObjectPreviewDrop;
        }

        private void OnAssociatedObjectPreviewDragOver(object sender, DragEventArgs e)
        {
            // None is the starting effect, so any context or payload not matched below shows a
            // no-drop cursor.
            e.Effects = DragDropEffects.None;
            if (this.AssociatedObject.DataContext == null)
            {
                return;
            }
            // The current server's model is looked up on every drag-over event, but only the RP
            // branch uses it.
            var serverType = ServerConnectionManager.GetInstance().CurrentServerID;
            var deviceType = ServerConnectionManager.GetInstance().GetServerModel(serverType);
            if (this.AssociatedObject.DataContext is PlaybackControlViewModel)
            {
                if (e.Data.GetDataPresent(typeof(FileInfoViewModel)) ||
                    e.Data.GetDataPresent(typeof(RecordingControlViewModel))
                    )
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    // Marking a refusal handled stops later DragOver handlers on the route from
                    // overriding None; accepted data is left unhandled.
                    e.Handled = true;
                }
            }
            else if (this.AssociatedObject.DataContext is RpControlViewModel)
            {
                // For any server model not listed, the RP pane keeps None and does not mark the
                // event handled.
                switch (deviceType)
                {
                    case ServerModel.RP3000:
                    case ServerModel.ARCIVA_150:
                    case ServerModel.ARCIVA_600:
                        {
                            if (e.Data.GetDataPresent(typeof(FileInfoViewModel)))
                            {
                                e.Effects = DragDropEffects.Copy;
                            }
                            else
                            {
                                e.Handled = true;
                            }
                        }
                        break;
                }
            }
        }

        // ドロップ時に呼ばれます。
        private void OnAssociatedObjectPreviewDrop(object sender, DragEventArgs e)
        {
            if (this.AssociatedObject.DataContext == null)
            {
                return;
            }
            if (this.AssociatedObject.DataContext is PlaybackControlViewModel)
            {
                if (e.Data.GetDataPresent(typeof(FileInfoViewModel)))
                {
                    var viewModel =
                        e.Data.GetData(typeof(FileInfoViewModel))
                        as FileInfoViewModel;
                    this.Command.Execute(new Tuple<string, TransferStatus>(viewModel.Name, viewModel.TransferStatus));
                }
                else if (e.Data.GetDataPresent(typeof(RecordingControlViewModel)))
                {
                    var viewModel = e.Data.GetData(typeof(RecordingControlViewModel)) as RecordingControlViewModel;
                    // A recording carries no transfer state here, so its FilePath is sent with
                    // TransferStatus.None.
                    this.Command.Execute(new Tuple<string, TransferStatus>(viewModel.FilePath, TransferStatus.None));
                }
                // Effects is set to None after the command, so the source's DoDragDrop receives
                // None as the result.
                e.Effects = DragDropEffects.None;
            }
            else if (this.AssociatedObject.DataContext is RecordingControlViewModel
                || this.AssociatedObject.DataContext is RpControlViewModel)
            {
                if (e.Data.GetDataPresent(typeof(FileInfoViewModel)))
                {
                    var fileInfoViewModel =
                        e.Data.GetData(typeof(FileInfoViewModel))
                        as FileInfoViewModel;
                    this.Command.Execute(new Tuple<string, TransferStatus>(fileInfoViewModel.Name, fileInfoViewModel.TransferStatus));
                }
                e.Effects = DragDropEffects.None;
            }
        }

        private void OnAssociatedObjectPreviewDragEnter(object sender, DragEventArgs e)
        {
            // Entering runs the same checks, so the cursor is right from the moment the drag
            // arrives rather than only after the first DragOver.
            this.OnAssociatedObjectPreviewDragOver(sender, e);
        }
    }
}
