/*
 * Shows a modal window in which the user confirms or edits the main, sub and backup destination
 * paths for a server, then reports the outcome through Command. The path values come in through
 * the bindable properties and are copied into a fresh DestinationConfirmationDialogViewModel. On
 * OK they flow either back into those properties or into a TransferInfo, depending on the
 * DataContext of the element the action is attached to. A snapshot of the four paths is taken
 * before the window opens so that a cancel can put them back, and the view model lives only for
 * one Invoke call.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Ingest.Data;
using Ingest.Device;
using RecControl.Models;
using RecControl.Utilitys;
using RecControl.ViewModels;
using RecControl.Views;

namespace RecControl.Behaviors
{
    public class DestinationConfirmationDialogAction : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty CommandProperty
            = DependencyProperty.Register(nameof(Command),
                typeof(ICommand), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty
            = DependencyProperty.Register(nameof(CommandParameter),
                typeof(object), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty MessageProperty
            = DependencyProperty.Register(nameof(Message),
                typeof(string), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CaptionProperty
            = DependencyProperty.Register(nameof(Caption),
                typeof(string), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty YESButtonContentProperty
            = DependencyProperty.Register(nameof(YESButtonContent),
                typeof(object), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty NOButtonContentProperty
            = DependencyProperty.Register(nameof(NOButtonContent),
                typeof(object), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(null));


        public static readonly DependencyProperty MainPathContentProperty
            = DependencyProperty.Register(nameof(MainPathContent),
                typeof(string), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty MainPathBackupContentProperty
            = DependencyProperty.Register(nameof(MainPathBackupContent),
                typeof(string), typeof(DestinationConfirmationDialogAction), new PropertyMetadata());

        public static readonly DependencyProperty SubPathContentProperty
            = DependencyProperty.Register(nameof(SubPathContent),
                typeof(string), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(null));

        public static readonly DependencyProperty SubPathBackupContentProperty
            = DependencyProperty.Register(nameof(SubPathBackupContent),
                typeof(string), typeof(DestinationConfirmationDialogAction), new PropertyMetadata());

        public static readonly DependencyProperty IsSimultaneousProperty
            = DependencyProperty.Register(nameof(IsSimultaneous),
                typeof(bool), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(false));
        /// <summary>
        /// Server whose model and connection state Invoke checks. It is 0 unless bound.
        /// </summary>
        public static readonly DependencyProperty ServerIdProperty
            = DependencyProperty.Register(nameof(ServerId),
                typeof(int), typeof(DestinationConfirmationDialogAction), new UIPropertyMetadata(0));

        /// <summary>
        /// Snapshot of the four path properties taken by SavePathContentBuffer before the window
        /// opens. Only LoadPathContentBuffer reads it back, when the user cancels.
        /// </summary>
        private string mainPathContentBuffer;
        private string mainPathBackupContentBuffer;
        private string subPathContentBuffer;
        private string subPathBackupContentBuffer;

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public string Caption
        {
            get { return (string)(GetValue(CaptionProperty)); }
            set { SetValue(CaptionProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public object YESButtonContent
        {
            get { return GetValue(YESButtonContentProperty); }
            set { SetValue(YESButtonContentProperty, value); }
        }

        public object NOButtonContent
        {
            get { return GetValue(NOButtonContentProperty); }
            set { SetValue(NOButtonContentProperty, value); }
        }

        public string MainPathContent
        {
            get { return (string)GetValue(MainPathContentProperty); }
            set { SetValue(MainPathContentProperty, value); }
        }

        public string MainPathBackupContent
        {
            get { return (string)GetValue(MainPathBackupContentProperty); }
            set { SetValue(MainPathBackupContentProperty, value); }
        }

        public string SubPathContent
        {
            get { return (string)GetValue(SubPathContentProperty); }
            set { SetValue(SubPathContentProperty, value); }
        }

        public string SubPathBackupContent
        {
            get { return (string)GetValue(SubPathBackupContentProperty); }
            set { SetValue(SubPathBackupContentProperty, value); }
        }

        public bool IsSimultaneous
        {
            get { return (bool)GetValue(IsSimultaneousProperty); }
            set { SetValue(IsSimultaneousProperty, value); }
        }

        public int ServerId
        {
            get { return (int)GetValue(ServerIdProperty); }
            set { SetValue(ServerIdProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // A MessageEventArgs parameter ends the call early below; any other parameter, null
            // included, leads on to the window.
            MessageEventArgs args = parameter as MessageEventArgs;

            using (var vm = new DestinationConfirmationDialogViewModel())
            {
                vm.Caption = Caption;
                vm.OkButtonContent = YESButtonContent;
                vm.CancelButtonContent = NOButtonContent;

                vm.MainPathVM.PathContent = MainPathContent;
                vm.MainBackupPathVM.PathContent = MainPathBackupContent;
                vm.SubPathVM.PathContent = SubPathContent;
                vm.SubBackupPathVM.PathContent = SubPathBackupContent;

                vm.IsSimultaneous = IsSimultaneous;
                vm.ServerId = ServerId;
                // IsPWSSeries is true for every server model that ServerModelUtil.IsUrm rejects,
                // and it later decides whether a TransferInfo is built.
                vm.IsPWSSeries = !ServerModelUtil.IsUrm(ServerConnectionManager.GetInstance().GetServerModel(ServerId));
                // The snapshot is taken before the window can open, so the values restored on
                // cancel are the ones bound when Invoke started.
                SavePathContentBuffer();
                // With a MessageEventArgs the method returns here, after the snapshot, without
                // showing the window or running Command.
                if (args != null)
                {
                    return;
                }
                vm.Message = Message;

                // The window is taller when IsSimultaneous is set: 320 instead of 262.
                var dlg = new DestinationConfirmationDialog
                {
                    DataContext = vm,
                    Owner = Application.Current.MainWindow,
                    Height = vm.IsSimultaneous ? 320 : 262
                };


                // The view model closes the window through this action. Setting DialogResult to
                // true first makes ShowDialog below return true, and that is the only way into the
                // OK branch.
                vm.CloseWindowAction = () => { dlg.DialogResult = true; dlg.Close(); };
                vm.InputErrorMessage = string.Empty;

                if (dlg.ShowDialog() == true)
                {
                    // For these three view model types the edited paths are written back into the
                    // bound properties and Command only receives true. Any other DataContext gets
                    // a TransferInfo or null instead.
                    if (AssociatedObject.DataContext is RecordingControlViewModel || AssociatedObject.DataContext is PortsPaneViewModel.ViewPort || AssociatedObject.DataContext is RpControlViewModel)
                    {
                        MainPathContent = vm.MainPathVM.PathContent;
                        MainPathBackupContent = vm.MainBackupPathVM.PathContent;
                        SubPathContent = vm.SubPathVM.PathContent;
                        SubPathBackupContent = vm.SubBackupPathVM.PathContent;

                        Command?.Execute(true);
                    }
                    else
                    {
                        // A TransferInfo is built only for a server model that IsUrm accepts and
                        // that ServerConnectionManager reports as connected; otherwise Command
                        // receives null.
                        if (!vm.IsPWSSeries && ServerConnectionManager.GetInstance().IsConnected(ServerId))
                        {
                            TransferInfo info = new TransferInfo();
                            info.MainDestination = vm.MainPathVM.PathContent;
                            info.MainBackupDestination = vm.MainBackupPathVM.PathContent;
                            info.SubDestination = vm.SubPathVM.PathContent;
                            info.SubBackupDestination = vm.SubBackupPathVM.PathContent;
                            // AutoTransfer is true when the main or the sub destination has text,
                            // and the backup paths are not consulted. For example, an empty main
                            // and a sub of "D" give true, while both null or empty give false.
                            info.AutoTransfer = (string.IsNullOrEmpty(info.MainDestination) && string.IsNullOrEmpty(info.SubDestination)) != true;
                            Command?.Execute(info);
                        }
                        else
                        {
                            Command?.Execute(null);
                        }
                    }
                }
                else
                {
                    // On cancel the bound paths are reset to the snapshot and Command receives
                    // false, which sets it apart from the true, TransferInfo or null it gets on
                    // OK.
                    LoadPathContentBuffer();
                    Command?.Execute(false);
                }
            }
        }

        /// <summary>
        /// Must run before the window opens; LoadPathContentBuffer is its only reader.
        /// </summary>
        private void SavePathContentBuffer()
        {
            mainPathContentBuffer = MainPathContent;
            mainPathBackupContentBuffer = MainPathBackupContent;
            subPathBackupContentBuffer = SubPathBackupContent;
            subPathContentBuffer = SubPathContent;
        }

        private void LoadPathContentBuffer()
        {
            MainPathBackupContent = mainPathBackupContentBuffer;
            MainPathContent = mainPathContentBuffer;
            SubPathBackupContent = subPathBackupContentBuffer;
            SubPathContent = subPathContentBuffer;
        }
    }
}
