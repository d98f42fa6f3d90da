/*
 * Backs a settings pane that lists registered servers and installed option licenses, and lets the
 * user add, edit, delete and import servers, change port settings, register a license file and
 * write a device file. The constructor subscribes to six IngestManager completion events and
 * Dispose removes the same six. Commands open dialogs through the Messenger properties, and their
 * callbacks send results to IngestManager async calls. The completion events then update
 * ServerCollection, with each change pushed to LastActionScheduler under one shared key and run
 * inside ExecuteUIThreadAction. Option rows come from OptionLicenseUtils.InstalledOptions and
 * OptionList, both at construction and after a license is registered.
 */
namespace RecControl.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using Behaviors;
    using Ingest;
    using Ingest.Data;
    using Ingest.Device;
    using Ingest.MWA;
    using LangResource;
    using Models;
    using MVVM;
    using RecControl.Utilitys;
    using RecControl.Views;
    using Utility;
    using ServerInfoEventArgs = Ingest.MWA.ServerInfoEventArgs;

    public partial class SettingPaneViewModel : ViewModelBase, ISelectorViewModel
    {

        /// <summary>
        /// Backing field for SelectedServer. Dispose also passes it by reference to
        /// DisposeViewModel.
        /// </summary>
        private SettingServerInfoViewModel selectedServer;

        private SettingOptionInfoViewModel selectedOptionItem;

        /// <summary>
        /// Starts as InstalledOptions[0] from the constructor. AddOptionAction can later set it to
        /// true, but nothing here sets it back to false.
        /// </summary>
        private bool isCCUISOOptionInstalled;

        private ICommand addServerCommand;

        private ICommand editServerCommand;

        private ICommand deleteServerCommand;

        private ICommand importServerCommand;

        private ICommand createDeviceFileCommand;

        private ICommand addOptionCommand;

        private Command<ServerInfo> updatePortSettingCommand;

        private Command<ObservableCollection<ServerInfo>> updatePortsSettingCommand;

        /// <summary>
        /// True while a batch port-setting update is pending. UpdatePortsSettingAction sets it and
        /// OnIngestManagerUpdateServerInfoListCompleted clears it. EditServerAction and
        /// DeleteServerAction return at once while it is true.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// Native export called by CreateDeviceFileAction with a buffer that holds the target
        /// folder path. It returns an int status, and 0 is handled as success.
        /// </summary>
        [DllImport("ULMS_RCT.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int output_device_file_to_path(StringBuilder path);

        /// <summary>
        /// Initializes a new instance of the SettingPaneViewModel class. 
        /// </summary>
        /// <param name="ingestManager">
        /// The ingest manager object.
        /// </param>
        public SettingPaneViewModel(IngestManager ingestManager)
        {
            // These six subscriptions must stay matched with the six removals in Dispose.
            // Otherwise the manager keeps calling into a disposed instance.
            this.IngestManager = ingestManager;
            this.IngestManager.GetServerInfoCompleted += this.OnIngestManagerGetServerInfoCompleted;
            this.IngestManager.GetSingleServerInfoCompleted += this.OnIngestManagerGetSingleServerInfoCompleted;
            this.IngestManager.RegisterServerInfoCompleted += this.OnIngestManagerRegisterServerInfoCompleted;
            this.IngestManager.DeleteServerInfoCompleted += this.OnIngestManagerDeleteServerInfoCompleted;
            this.IngestManager.UpdateServerInfoCompleted += this.OnIngestManagerUpdateServerInfoCompleted;
            this.IngestManager.UpdateServerInfoListCompleted += this.OnIngestManagerUpdateServerInfoListCompleted;

            // The collections must exist before the option loop below adds rows and before any
            // completion event can arrive.
            this.ServerCollection = new ObservableCollection<SettingServerInfoViewModel>();
            this.OptionCollection = new ObservableCollection<SettingOptionInfoViewModel>();
            this.SelectedServerCollection = new ObservableCollection<SettingServerInfoViewModel>();
            this.SelectedOptionCollection = new ObservableCollection<SettingOptionInfoViewModel>();

            this.SettingServerMessenger = new Messenger();
            this.DeleteServerMessenger = new Messenger();
            this.ImportServerMessenger = new Messenger();
            this.ErrorMessenger = new Messenger();

            // The index i is used for both InstalledOptions and OptionList, so each array needs at
            // least one entry per OPTIONS enum name. Only options flagged as installed get a row.
            for (int i = 0; i < Enum.GetNames(typeof(OptionLicenseUtils.OPTIONS)).Length; i++)
            {
                if (OptionLicenseUtils.InstalledOptions[i])
                {
                    this.OptionCollection.Add(new SettingOptionInfoViewModel(OptionLicenseUtils.OptionList[i]));
                }
            }

            // Assigning through the property raises the IsLoading change notification even though
            // the field already defaults to false.
            this.IsLoading = false;

            // Index 0 of InstalledOptions alone drives IsCCUISOOptionInstalled.
            this.IsCCUISOOptionInstalled = OptionLicenseUtils.InstalledOptions[0];
        }

        /// <summary>
        /// Gets or sets the ServerCollection.
        /// </summary>
        public ObservableCollection<SettingServerInfoViewModel> ServerCollection { get; set; }

        /// <summary>
        /// Gets or sets the SelectedServerCollection.
        /// </summary>
        public ObservableCollection<SettingServerInfoViewModel> SelectedServerCollection { get; set; }

        /// <summary>
        /// One row per installed option license. AddOptionAction clears and rebuilds it after a
        /// successful registration.
        /// </summary>
        public ObservableCollection<SettingOptionInfoViewModel> OptionCollection { get; set; }

        /// <summary>
        /// Options picked in the grid. ChangeSelection and SetSelectedItems fill it, and Dispose
        /// disposes its items.
        /// </summary>
        public ObservableCollection<SettingOptionInfoViewModel> SelectedOptionCollection { get; set; }

        /// <summary>
        /// Gets the Messenger instance  for setting servers.
        /// </summary>
        public Messenger SettingServerMessenger { get; private set; }

        /// <summary>
        /// Gets the Messenger instance  for importing servers.
        /// </summary>
        public Messenger ImportServerMessenger { get; private set; }

        /// <summary>
        /// Gets the Messenger instance  for deleting servers.
        /// </summary>
        public Messenger DeleteServerMessenger { get; private set; }

        /// <summary>
        /// Gets the Messenger instance for showing error messages.
        /// </summary>
        public Messenger ErrorMessenger { get; private set; }

        /// <summary>
        /// Gets the IngestManager instance.
        /// </summary>
        public IngestManager IngestManager { get; private set; }

        /// <summary>
        /// Gets or sets the selected server.
        /// </summary>
        public SettingServerInfoViewModel SelectedServer
        {
            get
            {
                return this.selectedServer;
            }

            set
            {
                this.selectedServer = value;
                // The setter has no equality check, so assigning the same instance again still
                // notifies bindings. The completion handlers rely on this to refresh the selected
                // row.
                this.RaisePropertyChanged(() => this.SelectedServer);
            }
        }

        public SettingOptionInfoViewModel SelectedOptionItem
        {
            get
            {
                return this.selectedOptionItem;
            }

            set
            {
                this.selectedOptionItem = value;
                // Updated by SetSelectedItems to the first selected option, or to null.
                this.RaisePropertyChanged(() => this.SelectedOptionItem);
            }
        }

        /// <summary>
        /// Import data passed from ImportServerAction's callback to AddServerAction. It pre-fills
        /// the next setting dialog once and is then reset to null.
        /// </summary>
        public ImportServerDialogViewModel.ImportServerDatas serverDatas
        {
            get;
            set;
        }

        public bool IsCCUISOOptionInstalled
        {
            get
            {
                return this.isCCUISOOptionInstalled;
            }

            set
            {
                this.isCCUISOOptionInstalled = value;
                // Raised on every assignment, including the repeated true set by AddOptionAction.
                this.RaisePropertyChanged(() => this.IsCCUISOOptionInstalled);
            }
        }

        public bool IsLoading
        {
            get
            {
                return this.isLoading;
            }

            set
            {
                this.isLoading = value;
                // Uses the string-name overload, unlike the expression form the other properties
                // use.
                this.NotifyPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Gets the handler of the add button clicked event.
        /// </summary>
        public ICommand AddServerCommand
        {
            // Each command is created on the first get and then cached, so bindings always receive
            // the same instance.
            get { return this.addServerCommand ?? (this.addServerCommand = new Command(this.AddServerAction)); }
        }

        /// <summary>
        /// Gets the handler of the edit button clicked event.
        /// </summary>
        public ICommand EditServerCommand
        {
            get { return this.editServerCommand ?? (this.editServerCommand = new Command(this.EditServerAction)); }
        }

        /// <summary>
        /// Gets the handler of the delete button clicked event.
        /// </summary>
        public ICommand DeleteServerCommand
        {
            get { return this.deleteServerCommand ?? (this.deleteServerCommand = new Command(this.DeleteServerAction)); }
        }

        /// <summary>
        /// Gets the handler of the import button clicked event.
        /// </summary>
        public ICommand ImportServerCommand
        {
            get { return this.importServerCommand ?? (this.importServerCommand = new Command(this.ImportServerAction)); }
        }

        /// <summary>
        /// Gets the handler of create device file button clicked event.
        /// </summary>
        public ICommand CreateDeviceFileCommand
        {
            get { return this.createDeviceFileCommand ?? (this.createDeviceFileCommand = new Command(this.CreateDeviceFileAction)); }
        }

        /// <summary>
        /// Gets add option command.
        /// </summary>
        public ICommand AddOptionCommand
        {
            get { return this.addOptionCommand ?? (this.addOptionCommand = new Command(this.AddOptionAction)); }
        }

        /// <summary>
        /// Gets the Command wrapping the UpdatePortSettingAction.
        /// </summary>
        public Command<ServerInfo> UpdatePortSettingCommand
        {
            // Typed command. The bound view passes the single ServerInfo to update as the
            // parameter.
            get { return this.updatePortSettingCommand ?? (this.updatePortSettingCommand = new Command<ServerInfo>(this.UpdatePortSettingAction)); }
        }

        public Command<ObservableCollection<ServerInfo>> UpdatePortsSettingCommand
        {
            // Typed command that takes the whole edited collection for a batch port-setting
            // update.
            get { return this.updatePortsSettingCommand ?? (this.updatePortsSettingCommand = new Command<ObservableCollection<ServerInfo>>(this.UpdatePortsSettingAction)); }
        }

        /// <summary>
        /// Initializes the ServerCollection property.
        /// </summary>
        public async void InitializeServerCollection()
        {
            // This is async void, so callers cannot await it and it returns at the first await. It
            // only logs the servers it fetches. ServerCollection is changed only by the completion
            // handlers below, not here.
            var serverInfoList = await this.IngestManager.GetServerInfoAsync();
            var servers = serverInfoList.ToList();

            if (servers != null)
            {
                // Appends a comma to each field before padding. For example, ServerId 3 becomes
                // "3,", which fills the width of 2, and host "hostA" becomes "hostA," padded with
                // 10 spaces to width 16.
                Func<object, string> convert = str => string.Format("{0},", str);
                // Removed servers are left out of the log text. The lines are combined by
                // SumString, with "\r\n" passed as the separator argument.
                var retString = servers.Where(serverInfo => !serverInfo.Removed)
                    .Select(serverInfo => string.Format(
                         "[ServerId: {0,-2} ControlIPAddress : {1,-16} TransferIPAddress : {2,-16} ServerName: {3}]",
                         convert(serverInfo.ServerId),
                         convert(serverInfo.ControlConnectionInfo.Host),
                         convert(serverInfo.TransferConnectionInfo.Host),
                         serverInfo.GetName())
                         ).SumString(string.Empty, "\r\n", string.Empty);
                Logger.WriteInfo("Show ServerList \r\n{0}", retString);
            }
        }

        /// <summary>
        /// Changes the selection state of the target item.
        /// </summary>
        /// <param name="itemObj">
        /// The ServerInfoViewModel object or OptionInfoViewModel object bound to the row of the DataGrid.
        /// </param>
        public void ChangeSelection(object itemObj)
        {
            // Toggles membership: a row already in the matching selected collection is removed,
            // otherwise it is added. Objects of any other type are ignored. SelectedServer and
            // SelectedOptionItem are not changed here.
            if (itemObj is SettingServerInfoViewModel)
            {
                var targetViewModel = itemObj as SettingServerInfoViewModel;
                if (this.SelectedServerCollection.Contains(targetViewModel))
                {
                    this.SelectedServerCollection.Remove(targetViewModel);
                }
                else
                {
                    this.SelectedServerCollection.Add(targetViewModel);
                }
            }
            else if (itemObj is SettingOptionInfoViewModel)
            {
                var targetViewModel = itemObj as SettingOptionInfoViewModel;
                if (this.SelectedOptionCollection.Contains(targetViewModel))
                {
                    this.SelectedOptionCollection.Remove(targetViewModel);
                }
                else
                {
                    this.SelectedOptionCollection.Add(targetViewModel);
                }
            }
        }

        /// <summary>
        /// Sets the selected items
        /// </summary>
        /// <param name="items">The target items.</param>
        public void SetSelectedItems(IList items)
        {
            // An empty list clears only the server selection and leaves the option selection as it
            // is. Otherwise the type of items[0] decides which collection is replaced. Every item
            // must then be of that same type for Cast to succeed.
            if (items.Count == 0)
            {
                this.SelectedServerCollection.Clear();
                this.SelectedServer = null;
            }
            else if (items[0] is SettingServerInfoViewModel)
            {
                this.SelectedServerCollection.Clear();
                items.Cast<SettingServerInfoViewModel>().Foreach(x => this.SelectedServerCollection.Add(x));
                // First cannot fail here because items has at least one element. The server
                // selection collection is replaced, but SelectedOptionItem is left unchanged.
                this.SelectedServer = this.SelectedServerCollection.First();
            }
            else if (items[0] is SettingOptionInfoViewModel)
            {
                this.SelectedOptionCollection.Clear();
                items.Cast<SettingOptionInfoViewModel>().Foreach(x => this.SelectedOptionCollection.Add(x));

                if (this.SelectedOptionCollection.Count == 0)
                {
                    this.SelectedOptionItem = null;
                }
                else
                {
                    // The first selected option becomes the single selected item used by bindings.
                    this.SelectedOptionItem = this.SelectedOptionCollection.First();
                }
            }
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">
        /// Whether or not called from Dispose method.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so handlers are not removed twice and rows are
            // not disposed twice through this path.
            if (this.Disposed)
            {
                return;
            }

            if (disposing)
            {
                // Removing the handlers stops the manager from holding this view model and from
                // calling into it after disposal.
                if (this.IngestManager != null)
                {
                    this.IngestManager.GetServerInfoCompleted -= this.OnIngestManagerGetServerInfoCompleted;
                    this.IngestManager.GetSingleServerInfoCompleted -= this.OnIngestManagerGetSingleServerInfoCompleted;
                    this.IngestManager.RegisterServerInfoCompleted -= this.OnIngestManagerRegisterServerInfoCompleted;
                    this.IngestManager.DeleteServerInfoCompleted -= this.OnIngestManagerDeleteServerInfoCompleted;
                    this.IngestManager.UpdateServerInfoCompleted -= this.OnIngestManagerUpdateServerInfoCompleted;
                    this.IngestManager.UpdateServerInfoListCompleted -= this.OnIngestManagerUpdateServerInfoListCompleted;
                }

                if (this.ServerCollection != null)
                {
                    // Each row view model is disposed. SelectedServerCollection and
                    // SelectedOptionCollection are disposed separately below.
                    this.ServerCollection.Foreach(x => x.Dispose());
                }

                if (this.SelectedServerCollection != null)
                {
                    this.SelectedServerCollection.Foreach(x => x.Dispose());
                }

                if (this.SelectedOptionCollection != null)
                {
                    this.SelectedOptionCollection.Foreach(x => x.Dispose());
                }

                // The field is passed by reference so the helper works on the backing field itself
                // rather than on a copy.
                this.DisposeViewModel(ref this.selectedServer);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared key for every UI update pushed to LastActionScheduler by the GetServerInfo,
        /// GetSingleServerInfo, UpdateServerInfoList and UpdateServerInfo handlers.
        /// </summary>
        private static readonly string GetServerInfoCompletedKey = "GetServerInfoCompleted";

        /// <summary>
        /// Handles the GetServerInfoCompleted event of the IngestManager object.
        /// </summary>
        /// <param name="sender">
        /// The event source object.
        /// </param>
        /// <param name="e">
        /// The <see cref="ServerInfoListEventArgs" /> object which contains the event data.
        /// </param>
        private void OnIngestManagerGetServerInfoCompleted(object sender, ServerInfoListEventArgs e)
        {
            // A null list changes nothing and schedules no work.
            if (e.ServerInfoList == null)
            {
                return;
            }

            // The collection changes are not made at once. They are pushed under the shared key
            // and then run inside ExecuteUIThreadAction, because the bound ObservableCollection is
            // changed there.
            Utility.LastActionScheduler.GetInstance().PushTask(GetServerInfoCompletedKey, () =>
            {
                this.ExecuteUIThreadAction(() =>
                {
                    // First step: drop rows whose ServerId is missing from the new list. For
                    // example, rows {1,2,3} with list {2,3,4} gives Except = {1}, so row 1 is
                    // removed. Single relies on ServerIds in the collection being unique, which
                    // the add branch keeps.
                    var indexList = this.ServerCollection.Select(x => x.ServerInfo.ServerId).Except(e.ServerInfoList.Select(x => x.ServerId)).ToList();
                    indexList.ForEach(x =>
                    {
                        this.ServerCollection.Remove(this.ServerCollection.Single(y => y.ServerInfo.ServerId == x));
                    });

                    // Second step, for each entry: a new id that is not removed gets a new row (4
                    // in the example above). A known id that is not removed is updated in place,
                    // so the bound row keeps its identity. An entry flagged Removed drops its row
                    // if one exists.
                    e.ServerInfoList.ForEach(p =>
                    {
                        if (!p.Removed && this.ServerCollection.Where(x => x.ServerInfo.ServerId == p.ServerId).Count() == 0)
                        {
                            this.ServerCollection.Add(new SettingServerInfoViewModel(p));
                        }
                        else if (!p.Removed && this.ServerCollection.Where(x => x.ServerInfo.ServerId == p.ServerId).Count() == 1)
                        {
                            var server = this.ServerCollection.Single(x => x.ServerInfo.ServerId == p.ServerId);
                            server.ServerInfo = p;
                            server.ServerName = p.Name;
                            server.CcuNo = p.CCUNo;
                            server.IpAddress = p.ControlConnectionInfo.Host;
                            server.TransferIpAddress = p.TransferConnectionInfo.Host;
                            if (this.SelectedServer != null && this.SelectedServer.ServerInfo.ServerId == server.ServerInfo.ServerId)
                            {
                                // Assigning the same row again re-raises SelectedServer's change
                                // notification, so views bound to it pick up the new field values.
                                this.SelectedServer = server;
                            }
                        }
                        else if (p.Removed)
                        {
                            var target = this.ServerCollection.Where(x => x.ServerInfo.ServerId == p.ServerId);
                            // A Removed entry with no matching row is simply skipped.
                            if (target.Count() == 1)
                            {
                                this.ServerCollection.Remove(target.Single());
                            }
                        }
                    });
                });
            });
        }

        /// <summary>
        /// Handles the GetSingleServerInfoCompleted event of the IngestManager object.
        /// </summary>
        /// <param name="sender">
        /// The event source object.
        /// </param>
        /// <param name="e">
        /// The <see cref="ServerInfoEventArgs" /> object which contains the event data.
        /// </param>
        private void OnIngestManagerGetSingleServerInfoCompleted(object sender, ServerInfoEventArgs e)
        {
            // Ignores null event data or a null server. An id with no matching row is also
            // ignored, because this handler only updates rows and never adds them.
            if (e == null || e.TargetServerInfo == null)
            {
                return;
            }

            Utility.LastActionScheduler.GetInstance().PushTask(GetServerInfoCompletedKey, () =>
            {
                this.ExecuteUIThreadAction(() =>

                {
                    if (this.ServerCollection.Where(x => x.ServerInfo.ServerId == e.TargetServerInfo.ServerId).Count() == 1)
                    {
                        var server = this.ServerCollection.Single(x => x.ServerInfo.ServerId == e.TargetServerInfo.ServerId);
                        server.ServerInfo = e.TargetServerInfo;
                        server.ServerName = e.TargetServerInfo.Name;
                        server.CcuNo = e.TargetServerInfo.CCUNo;
                        server.IpAddress = e.TargetServerInfo.ControlConnectionInfo.Host;
                        server.TransferIpAddress = e.TargetServerInfo.TransferConnectionInfo.Host;
                        // ServerType is rebuilt from the ServerModel through the converter, so the
                        // displayed type follows a model change.
                        server.ServerType = ServerModelForJsonStringConverer.ConvertServerModelNameToString(e.TargetServerInfo.ServerModel);
                        if (this.SelectedServer != null && this.SelectedServer.ServerInfo.ServerId == server.ServerInfo.ServerId)
                        {
                            this.SelectedServer = server;
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Handles the UpdateServerInfoListCompleted event of the IngestManager object.
        /// </summary>
        /// <param name="sender">
        /// The event source object.
        /// </param>
        /// <param name="e">
        /// The <see cref="ServerInfoListEventArgs" /> object which contains the event data.
        /// </param>
        private void OnIngestManagerUpdateServerInfoListCompleted(object sender, ServerInfoListEventArgs e)
        {
            // A null list returns before anything is scheduled, and IsLoading is left as it was.
            if (e.ServerInfoList == null)
            {
                return;
            }

            Utility.LastActionScheduler.GetInstance().PushTask(GetServerInfoCompletedKey, () =>
            {
                this.ExecuteUIThreadAction(() =>

                {

                    // Only rows that already exist are updated. Ids missing from ServerCollection
                    // are ignored, and nothing is added or removed here.
                    e.ServerInfoList.ForEach(p =>
                    {
                        if (this.ServerCollection.Where(x => x.ServerInfo.ServerId == p.ServerId).Count() == 1)
                        {
                            var server = this.ServerCollection.Single(x => x.ServerInfo.ServerId == p.ServerId);
                            server.ServerInfo = p;
                            server.ServerName = p.Name;
                            server.CcuNo = p.CCUNo;
                            server.IpAddress = p.ControlConnectionInfo.Host;
                            server.TransferIpAddress = p.TransferConnectionInfo.Host;
                            server.ServerType = ServerModelForJsonStringConverer.ConvertServerModelNameToString(p.ServerModel);
                            if (this.SelectedServer != null && this.SelectedServer.ServerInfo.ServerId == server.ServerInfo.ServerId)
                            {
                                this.SelectedServer = server;
                            }
                        }
                      });
               });
            });

            // Cleared outside the scheduled action, so this does not wait for the row updates
            // above to run. It re-enables Edit and Delete.
            this.IsLoading = false;
        }

        /// <summary>
        /// Handles the RegisterServerInfoCompleted event of the IngestManager object.
        /// </summary>
        /// <param name="sender">
        /// The event source object.
        /// </param>
        /// <param name="e">
        /// The <see cref="ServerInfoEventArgs" /> object which contains the event data.
        /// </param>
        private void OnIngestManagerRegisterServerInfoCompleted(object sender, ServerInfoEventArgs e)
        {
            // A successful registration triggers a fresh server fetch. Any list change then comes
            // through OnIngestManagerGetServerInfoCompleted.
            if (e.TargetServerInfo == null)
            {
                return;
            }

            this.InitializeServerCollection();
        }

        /// <summary>
        /// Handles the DeleteServerInfoCompleted event of the IngestManager object.
        /// </summary>
        /// <param name="sender">
        /// The event source object.
        /// </param>
        /// <param name="e">
        /// The <see cref="ServerInfoEventArgs" /> object which contains the event data.
        /// </param>
        private void OnIngestManagerDeleteServerInfoCompleted(object sender, ServerInfoEventArgs e)
        {
            // Same as registration: a non-null deleted server triggers a fresh server fetch.
            if (e.TargetServerInfo == null)
            {
                return;
            }

            this.InitializeServerCollection();
        }

        /// <summary>
        /// Handles the UpdateServerInfoCompleted event of the IngestManager object.
        /// </summary>
        /// <param name="sender">
        /// The event source object.
        /// </param>
        /// <param name="e">
        /// The <see cref="ServerInfoEventArgs" /> object which contains the event data.
        /// </param>
        private void OnIngestManagerUpdateServerInfoCompleted(object sender, ServerInfoEventArgs e)
        {
            // Updates a single matching row in place with the same fields as the single-server
            // handler. An unknown id is ignored.
            if (e == null || e.TargetServerInfo == null)
            {
                return;
            }

            Utility.LastActionScheduler.GetInstance().PushTask(GetServerInfoCompletedKey, () =>
            {
                this.ExecuteUIThreadAction(() =>

                {
                    if (this.ServerCollection.Where(x => x.ServerInfo.ServerId == e.TargetServerInfo.ServerId).Count() == 1)
                    {
                        var server = this.ServerCollection.Single(x => x.ServerInfo.ServerId == e.TargetServerInfo.ServerId);
                        server.ServerInfo = e.TargetServerInfo;
                        server.ServerName = e.TargetServerInfo.Name;
                        server.CcuNo = e.TargetServerInfo.CCUNo;
                        server.IpAddress = e.TargetServerInfo.ControlConnectionInfo.Host;
                        server.TransferIpAddress = e.TargetServerInfo.TransferConnectionInfo.Host;
                        server.ServerType = ServerModelForJsonStringConverer.ConvertServerModelNameToString(e.TargetServerInfo.ServerModel);
                        // The check compares against the event's ServerId, which matches the row
                        // found above, so the selected row is re-notified when it is the one
                        // updated.
                        if (this.SelectedServer != null && this.SelectedServer.ServerInfo.ServerId == e.TargetServerInfo.ServerId)
                        {
                            this.SelectedServer = server;
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Action method for the command of the add button clicked.
        /// </summary>
        private void AddServerAction()
        {
            // The row limit is the sum of the two page maximums, and all rows count toward it. For
            // example, if both maximums were 4, adding is refused once 8 rows exist.
            Logger.WriteDebug("Clicked Add button.");
            if (this.ServerCollection.Count >= PanelPaneViewModel.PWSMaxPageNumber + PanelPaneViewModel.CCUMaxPageNumber)
            {
                this.ErrorMessenger.Raise(
                    new Message(XmlResources.GetXmlResources().ServerRegisterNumberExcessErrorMessage));
                return;
            }

            // The dialog's response must be a ServerInfo. Any other response, such as null,
            // registers nothing.
            Action<Message> callback = m =>
            {
                var server = m.Response as ServerInfo;
                if (server != null)
                {
                    // UDPはTCPと同じホスト名を利用する
                    if (server.ServerModel == ServerModel.CCUUDP ||
                            server.ServerModel == ServerModel.PWSUDP ||
                            server.ServerModel == ServerModel.PWSAAGUDP)
                    {
                        server.TransferConnectionInfo.Host =
                            server.ControlConnectionInfo.Host;
                    }
                    // The result is not awaited here. The list refresh comes later through
                    // RegisterServerInfoCompleted.
                    IngestManager.RegisterServerInfoAsync(server);
                }
            };

            // Import data, if present, is sent as the message body to pre-fill the dialog. It is
            // then cleared, so the next plain Add opens an empty dialog.
            if (serverDatas != null)
            {
                SettingServerMessenger.Raise(new Message(serverDatas), callback);
                serverDatas = null;
            }
            else
            {
                SettingServerMessenger.Raise(new Message(), callback);
            }
        }

        /// <summary>
        /// Opens the Edit view modal for the Edit button.
        /// </summary>
        private void EditServerAction()
        {
            Logger.WriteDebug("Clicked Edit button.");
            // Requires at least one selected row and no batch update in progress. Only the first
            // selected row is edited.
            if (this.SelectedServerCollection.NotAny() || this.IsLoading)
            {
                return;
            }

            var server = this.SelectedServerCollection.First();
            // Editing is allowed only while the server is purposely disconnected or not connected.
            // Any other state shows an error instead.
            if (!this.CheckDisconnectedServer(server.ServerInfo))
            {
                this.ErrorMessenger.Raise(
                    new Message(XmlResources.GetXmlResources().SettingPaneEditConnectedErrorMessage));
                return;
            }

            // A ServerInfo response is sent to UpdateServerInfoAsync after its connection data is
            // adjusted. Any other response does nothing.
            Action<Message> callback = m =>
                                           {
                                               var editedServerInfo = m.Response as ServerInfo;
                                               if (editedServerInfo != null)
                                               {
                                                   // UDPはTCPと同じホスト名を利用する
                                                   if (editedServerInfo.ServerModel == ServerModel.CCUUDP ||
                                                       editedServerInfo.ServerModel == ServerModel.PWSUDP ||
                                                       editedServerInfo.ServerModel == ServerModel.PWSAAGUDP)
                                                   {
                                                       editedServerInfo.TransferConnectionInfo.Host =
                                                           editedServerInfo.ControlConnectionInfo.Host;
                                                   }
                                                   else
                                                   {
                                                       // 自動転送機能障害対策：自動転送機能の転送開始失敗の原因として接続情報の更新誤りを修正
                                                       editedServerInfo.ControlConnectionInfo.User = "";
                                                       // Non-UDP models send empty user and password values
                                                       // on both the control and the transfer connection
                                                       // info.
                                                       editedServerInfo.ControlConnectionInfo.Pw = "";
                                                editedServerInfo.TransferConnectionInfo.User = "";
                                                editedServerInfo.TransferConnectionInfo.Pw = "";
                                                   }
                                                   this.IngestManager.UpdateServerInfoAsync(editedServerInfo);
                                               }
                                           };

            // The message body is the row's current ServerInfo, which the setting dialog edits and
            // returns as the response.
            this.SettingServerMessenger.Raise(new Message(server.ServerInfo), callback);
        }

        /// <summary>
        /// Opens the confirmation modal and deletes the selected server.
        /// </summary>
        private void DeleteServerAction()
        {
            Logger.WriteDebug("Clicked Add button.");
            // Same guards as Edit: a selection is required, nothing is done while loading, and
            // only the first selected row is deleted.
            if (this.SelectedServerCollection.NotAny() || this.IsLoading)
            {
                return;
            }

            var server = this.SelectedServerCollection.First();
            if (!this.CheckDisconnectedServer(server.ServerInfo))
            {
                this.ErrorMessenger.Raise(
                    new Message(XmlResources.GetXmlResources().SettingPaneDeleteConnectedErrorMessage));
                return;
            }

            // A server with a transferring job, as reported by CheckHasTransferingJob, cannot be
            // deleted even when it is disconnected.
            if (this.CheckHasTransferingJob(server.ServerInfo))
            {
                this.ErrorMessenger.Raise(
                    new Message(XmlResources.GetXmlResources().TransferingServerDeleteErrorMessage));
                return;
            }

            Action<Message> callback = m =>
                                           {
                                               // The confirm dialog answers true/false; the server is the one the message was raised for.
                                               var server2 = m.Response as bool? == true ? m.Body as ServerInfo : null;
                                               if (server2 != null)
                                               {
                                                   this.IngestManager.DeleteServerInfoAsync(server2);
                                               }
                                           };

            // The ServerInfo is sent as the body so the confirmation callback can read it back
            // from m.Body.
            this.DeleteServerMessenger.Raise(new Message(server.ServerInfo), callback);
        }

        /// <summary>
        /// Add server info from file
        /// </summary>
        private void ImportServerAction()
        {
            Logger.WriteDebug("Clicked Import button.");
            // The capacity is checked before the import dialog opens. AddServerAction checks it
            // again after the import.
            if (this.ServerCollection.Count >= PanelPaneViewModel.PWSMaxPageNumber + PanelPaneViewModel.CCUMaxPageNumber)
            {
                this.ErrorMessenger.Raise(
                    new Message(XmlResources.GetXmlResources().ServerRegisterNumberExcessErrorMessage));
                return;
            }

            Action<Message> callback = m =>
            {
                var datas = m.Response as ImportServerDialogViewModel.ImportServerDatas;
                // All three fields must be non-null, or the import is dropped silently. Valid data
                // is stored in serverDatas, and AddServerAction then opens the setting dialog with
                // it pre-filled.
                if (datas.CcuModelName != null && datas.IpAddr != null && datas.FtpUserName != null)
                {
                    serverDatas = datas;
                    AddServerAction();
                }
            };

            ImportServerMessenger.Raise(new Message(), callback);
        }

        /// <summary>
        /// Create Device file
        /// </summary>
        private void CreateDeviceFileAction()
        {
            Logger.WriteDebug("Clicked create device file button.");
            // Opens a folder-only dialog. The using block disposes the view model after the modal
            // dialog closes.
            using (var viewModel = new FolderSelectDialogViewModel(isFileVisible: false, visibleExtension: ""))
            {
                viewModel.Caption = XmlResources.GetXmlResources().ApplicationTitle;
                viewModel.Message = XmlResources.GetXmlResources().FolderSelectDialogMessageByAutoTransfer;
                viewModel.OKButtonContent = XmlResources.GetXmlResources().DialogOK;
                viewModel.CancelButtonContent = XmlResources.GetXmlResources().DialogCANCEL;
                viewModel.IsEnableFolderMake = true;

                var view = new FolderSelectDialog();
                view.Owner = Application.Current.MainWindow;
                view.DataContext = viewModel;

                viewModel.SetCurrentFolder("");

                bool? dialogResult = view.ShowDialog();
                if ((dialogResult == true))
                {
                    // Only the i == 0 pass does any work, so the native call happens at most once
                    // per confirmed dialog.
                    for (int i = 0; i < Enum.GetNames(typeof(OptionLicenseUtils.OPTIONS)).Length; i++)
                    {
                        if (i == 0)
                        {
                            // Normalizes the chosen folder to forward slashes with a trailing
                            // slash before passing it to native code. For example, C:\Rec\Out
                            // becomes C:/Rec/Out/. The selected item's Path itself is overwritten.
                            viewModel.SelectedItem.Path = viewModel.SelectedItem.Path.Replace("\\", "/");
                            viewModel.SelectedItem.Path = viewModel.SelectedItem.Path + "/";
                            // The buffer starts with a capacity of 256 characters and holds the
                            // normalized path for output_device_file_to_path.
                            StringBuilder path = new StringBuilder(256);
                            path.Append(viewModel.SelectedItem.Path);
                            int isMakeDeviceFile = SettingPaneViewModel.output_device_file_to_path(path);
                            Logger.WriteInfo("isMakeDeviceFile:{0}", isMakeDeviceFile);
                            // Status 202 shows the access error message. Any other non-zero status
                            // shows the general failure message with the code. A status of 0 shows
                            // nothing.
                            if (isMakeDeviceFile == 202)
                            {
                                this.ErrorMessenger.Raise(
                                    new Message(string.Format(XmlResources.GetXmlResources().FailedDeviceFileAccessErrorMessage, isMakeDeviceFile)));
                            }
                            else if (isMakeDeviceFile != 0)
                            {
                                this.ErrorMessenger.Raise(
                                        new Message(string.Format(XmlResources.GetXmlResources().FailedDeviceFileErrorMessage, isMakeDeviceFile)));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add option license file
        /// </summary>
        private void AddOptionAction()
        {
            Logger.WriteDebug("Clicked add option button.");
            // The dialog shows files whose names match \.dat$ as well as folders.
            using (var viewModel = new FolderSelectDialogViewModel(isFileVisible: true, visibleExtension: @"\.dat$"))
            {
                viewModel.Caption = XmlResources.GetXmlResources().ApplicationTitle;
                viewModel.Message = XmlResources.GetXmlResources().FolderSelectDialogMessageByImportServer;
                viewModel.OKButtonContent = XmlResources.GetXmlResources().DialogOK;
                viewModel.CancelButtonContent = XmlResources.GetXmlResources().DialogCANCEL;

                var view = new FolderSelectDialog();
                view.Owner = Application.Current.MainWindow;
                view.DataContext = viewModel;

                viewModel.SetCurrentFolder("");

                viewModel.IsFileVisible = true;
                viewModel.VisibleExtension = @"\.dat$";

                bool? dialogResult = view.ShowDialog();
                if ((dialogResult == true))
                {
                    // The chosen path is checked again against the same pattern, ignoring case.
                    // For example, "lic.DAT" passes, while "lic.dat.bak" or a folder path is
                    // rejected with a format error.
                    Regex filePathMatcher = new Regex(viewModel.VisibleExtension, RegexOptions.IgnoreCase);
                    if (!filePathMatcher.IsMatch(viewModel.SelectedItem.Path))
                    {
                        this.ErrorMessenger.Raise(
                            new Message(XmlResources.GetXmlResources().ServerImportNotCorrectFormatMessage));
                        return;
                    }

                    try
                    {
                        // A return of 0 means success. Licenses are then re-read and the option
                        // rows are rebuilt with the same index rule the constructor uses.
                        int isNoErrorRegisterOptionLicense = OptionLicenseUtils.RegisterOptionLicense(viewModel.SelectedItem.Path);
                        if (isNoErrorRegisterOptionLicense == 0)
                        {
                            OptionLicenseUtils.GetOptionLicense();
                            this.OptionCollection.Clear();
                            for (int i = 0; i < Enum.GetNames(typeof(OptionLicenseUtils.OPTIONS)).Length; i++)
                            {
                                if (OptionLicenseUtils.InstalledOptions[i])
                                {
                                    this.OptionCollection.Add(new SettingOptionInfoViewModel(OptionLicenseUtils.OptionList[i]));
                                }
                            }
                            // This can only switch IsCCUISOOptionInstalled on. If index 0 is not
                            // installed, the flag keeps its earlier value.
                            if (OptionLicenseUtils.InstalledOptions[0])
                            {
                                this.IsCCUISOOptionInstalled = true;
                            }
                        }
                        else if (isNoErrorRegisterOptionLicense == 115 || isNoErrorRegisterOptionLicense == 116)
                        {
                           // Codes 115 and 116 share one message, and 119 has its own. Every other
                           // non-zero code shows the generic read failure with the code.
                           this.ErrorMessenger.Raise(
                                    new Message(string.Format(XmlResources.GetXmlResources().FailedReadRequestStorageCapacityErrorMessage, isNoErrorRegisterOptionLicense)));
                        }
                        else if (isNoErrorRegisterOptionLicense == 119)
                        {
                            this.ErrorMessenger.Raise(
                                    new Message(string.Format(XmlResources.GetXmlResources().FailedReadRequestNotFoundFileErrorMessage, isNoErrorRegisterOptionLicense)));
                        }
                        else if (isNoErrorRegisterOptionLicense != 0)
                        {
                            this.ErrorMessenger.Raise(
                                    new Message(string.Format(XmlResources.GetXmlResources().FailedReadRequestErrorMessage, isNoErrorRegisterOptionLicense)));
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from the registration or the row rebuild ends up here and
                        // shows the file-path message.
                        this.ErrorMessenger.Raise(
                            new Message(XmlResources.GetXmlResources().ServerImportNotExistFilePathMessage));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Update port setting.
        /// </summary>
        /// <param name="update">update server info instance</param>
        private void UpdatePortSettingAction(ServerInfo update)
        {
            Logger.WriteOperation("Clicked PortSetting OK.");

            // The manager call starts on a thread-pool thread and nothing waits for it. This
            // method returns at once, and no result is handled here.
            Task.Run(() =>
            {
                this.IngestManager.UpdateServerInfoPortSettingAsync(update);
            });
        }

        /// <summary>
        /// Update list port setting.
        /// </summary>
        /// <param name="updateList">update server info instances</param>
        private void UpdatePortsSettingAction(ObservableCollection<ServerInfo> updateList)
        {
            Logger.WriteOperation("Clicked PortSetting OK.");
            // Blocks Edit and Delete until OnIngestManagerUpdateServerInfoListCompleted clears the
            // flag.
            this.IsLoading = true;

            // Hold updates data
            var updateServers = new List<ServerInfo>();
            // The items are copied into a separate list, so the background call works on a list
            // that later adds to or removals from the caller's collection do not affect. The
            // ServerInfo objects themselves are shared.
            foreach (ServerInfo serverInfo in updateList)
            {
                updateServers.Add(serverInfo);
            }

            // As in UpdatePortSettingAction, nothing waits for this call. The batch result comes
            // back through UpdateServerInfoListCompleted.
            Task.Run(() =>
            {
                this.IngestManager.UpdateServerInfoListPortSettingAsync(updateServers);
            });
        }

        /// <summary>
        /// Checks the state of the connection between the target server.
        /// </summary>
        /// <param name="target">
        /// The target server information.
        /// </param>
        /// <returns>
        /// If their servers were not connected, return true.
        /// </returns>
        private bool CheckDisconnectedServer(ServerInfo target)
        {
            // A null server counts as connected, so Edit and Delete refuse it with an error.
            if (target == null)
            {
                return false;
            }

            // Returns true only for PurposeDisconnected or NotConnected. Every other
            // ConnectionState counts as connected.
            var state = ServerConnectionManager.GetInstance().GetConnectionState(target.ServerId);
            var isDisconnected = state == ConnectionState.PurposeDisconnected;
            var isNotConnected = state == ConnectionState.NotConnected;
            return isDisconnected || isNotConnected;
        }

    }
}
