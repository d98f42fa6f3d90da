/*
 * Backs a dialog for picking a folder on the server given by serverId through IngestManager, and
 * for creating new folders there. The constructor ties the root node to serverId, listens to that
 * root's Children, and starts GetExternalClipListAsync. OnChildrenCollectionChanged then merges
 * the root's children into MediaList by header, adding new entries in sorted order and removing
 * and disposing entries that disappeared. Creating a folder calls NewFolderAsync and remembers the
 * requested path in createdFolderPath. When NewFolderCompleted reports that same path, the
 * selected directory opens and selects the new folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using RecControl.Behaviors;
using RecControl.MVVM;
using RecControl.Models.Checker;
using Ingest;
using Ingest.Device;
using RecControl.Utilitys;
using Utility;

namespace RecControl.ViewModels
{
    public class UrmFolderSelectDialogViewModel : UrmMediaTreeViewControlViewModel
    {
        #region Fields
        ObservableCollection<UrmMediaTreeViewItemViewModel> mediaList;
        private string caption;
        private string message;
        private object okbuttonContent;
        private object cancelButtonContent;
        private Command newFolderConfirmCommand;
        private Messenger newFolderConfirmMessenger;
        private IngestManager ingestManager;
        private Messenger folderNotSelectedMessenger;
        KeyValuePair<string,string> createdFolderPath;
        #endregion

        #region Constructor
        /// <summary>
        /// Both handlers are attached before GetExternalClipListAsync starts, so children added to
        /// the root raise OnChildrenCollectionChanged. The base constructor must leave at least one
        /// node in Collection, since each step here uses its first element.
        /// </summary>
        public UrmFolderSelectDialogViewModel(IngestManager ingestManager, int serverId) : base(ingestManager)
        {
            this.ingestManager = ingestManager;
            this.ingestManager.NewFolderCompleted += OnNewFolderCompleted;
            this.ServerId = serverId;
            this.Collection.FirstOrDefault().ServerId = serverId;
            this.Collection.FirstOrDefault().Children.CollectionChanged += OnChildrenCollectionChanged;
            this.Collection.FirstOrDefault().GetExternalClipListAsync();
            Activate();
        }
        #endregion

        #region Properties
        public ObservableCollection<UrmMediaTreeViewItemViewModel> MediaList
        {
            get
            {
                return this.mediaList;
            }
            set
            {
                this.mediaList = value;
                this.NotifyPropertyChanged("MediaList");
            }
        }

        public string Caption
        {
            get { return this.caption; }
            set
            {
                if (value != this.caption)
                {
                    this.caption = value;
                    this.NotifyPropertyChanged("Caption");
                }
            }
        }
        public string Message
        {
            get { return this.message; }
            set
            {
                this.message = value;
                this.NotifyPropertyChanged("Message");
            }
        }
        public object OKButtonContent
        {
            get { return this.okbuttonContent; }
            set
            {
                this.okbuttonContent = value;
                this.NotifyPropertyChanged("OKButtonContent");
            }
        }
        public object CancelButtonContent
        {
            get { return this.cancelButtonContent; }
            set
            {
                this.cancelButtonContent = value;
                this.NotifyPropertyChanged("CancelButtonContent");
            }
        }

        public Command NewFolderConfirmCommand
        {
            get
            {
                return this.newFolderConfirmCommand ?? (this.newFolderConfirmCommand = new Command(this.NewFolderConfirmAction));
            }
        }

        public Messenger NewFolderConfirmMessenger
        {
            get
            {
                return this.newFolderConfirmMessenger ?? (this.newFolderConfirmMessenger = new Messenger());
            }
        }


        #endregion

        #region Methods
        /// <summary>
        /// Trims leading and trailing slashes before asking the root to expand down to the path, so
        /// /clips/day1/ becomes clips/day1. A thrown error or a null result leaves the current
        /// selection unchanged.
        /// </summary>
        public void SetCurrentFolder(string path)
        {
            UrmMediaTreeViewItemViewModel itemViewModel = null;

            path = path.TrimEnd('/').TrimStart('/');
            try
            {
                itemViewModel = this.Collection[0].ExpandSelectedDirectory(path, true);
            }
            catch
            {
                itemViewModel = null;
            }
            if (itemViewModel != null)
            {
                itemViewModel.IsSelected = true;
                this.SelectedItem = itemViewModel;
            }
        }
        /// <summary>
        /// Detaches from NewFolderCompleted first, so the manager's event no longer holds this
        /// instance or calls back after disposal. The rest shows the wait cursor while every
        /// non-null node in Collection is disposed, then clears Collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ingestManager.NewFolderCompleted -= OnNewFolderCompleted;
            }
            if (disposing && this.Collection != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.Collection
                    .Where(x => x != null)
                    .Foreach(x => x.Dispose());
                Mouse.OverrideCursor = null;

                this.Collection = null;
            }
            base.Dispose(disposing);
        }

        private void NewFolderConfirmAction()
        {
            Logger.WriteOperation("Clicked NewFolder Confirm.");

            // A missing selection is reported through FolderNotSelectedMessenger before any name
            // is asked for, because NewFolderAction reads SelectedItem.Path.
            if (this.SelectedItem == null)
            {
                Logger.WriteOperation("Selected item is null.");
                this.FolderNotSelectedMessenger.Raise();
                return;
            }
            this.NewFolderConfirmMessenger.Raise(new Message(string.Empty), m =>
            {
                string name = m.Response as string;

                new UrmRenameChecker();
                // A reply that is not a non-empty string ends the flow without sending a request.
                if (name.IsNullOrEmpty())
                {
                    return;
                }
                this.NewFolderAction(name);
            });
        }

        public Messenger FolderNotSelectedMessenger
        {
            get
            {
                return this.folderNotSelectedMessenger ?? (this.folderNotSelectedMessenger = new Messenger());
            }
        }
        private void NewFolderAction(string name)
        {
            Logger.WriteOperation("Clicked NewFolder OK.");

            if (string.IsNullOrEmpty(this.SelectedItem.Path))
            {
                Logger.WriteWarn("Current Directory is Null");
                string message = LangResource.XmlResources.GetXmlResources().NewFolderErrorMessage;

                this.RaiseRenameErrorMessenger(message);
                return;
            }
            try
            {
                Logger.WriteInfo("CurrentDirectory: {0}, name: {1}", this.SelectedItem.Path, name);

                if (string.IsNullOrEmpty(this.SelectedItem.Path))
                    throw new DirectoryNotFoundException();

                // path is what gets sent to the server and may be rewritten below, while uiPath
                // keeps the tree's own form for reselecting the folder later. For a NAS path with
                // a loaded NasConfigInfoList, path is converted to the server form.
                string path = this.SelectedItem.Path + "/" + name;
                string uiPath = this.SelectedItem.Path + "/" + name;

                new UrmRenameChecker();

                if (UrmNasConfigUtil.IsNasPath(this.SelectedItem.Path) && this.NasConfigInfoList != null)
                {
                    path = UrmNasConfigUtil.ConvertUiPathToUrmPath(path, this.NasConfigInfoList);
                }

                // Adds 12 to the length and refuses anything over 256. A 244-character path gives
                // 256 and is sent; a 245-character path gives 257 and goes to the
                // PathTooLongException handler.
                if ((path.Length + 12) > 256)
                {
                    throw new PathTooLongException();
                }

                this.ingestManager.NewFolderAsync(this.ServerId, path);
                // createdFolderPath pairs uiPath with the server path so that OnNewFolderCompleted
                // can match the completion event against the Value.
                createdFolderPath = new KeyValuePair<string, string>(uiPath, path);
            }
            catch (DirectoryNotFoundException ex)
            {
                // DirectoryNotFoundException, PathTooLongException and DriveNotFoundException
                // derive from IOException and are caught ahead of it. Any other exception reaches
                // the final handler, which also shows the directory-not-found message.
                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().DirectoryNotFoundErrorMessage;

                this.RaiseRenameErrorMessenger(message);
            }
            catch (PathTooLongException ex)
            {
                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().CreateFolderErrorMessage;

                this.RaiseRenameErrorMessenger(message);
            }
            catch (DriveNotFoundException ex)
            {
                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().DriveNotFoundErrorMessage;

                this.RaiseRenameErrorMessenger(message);
            }
            catch (IOException ex)
            {
                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().DirectoryNotFoundErrorMessage;

                this.RaiseRenameErrorMessenger(message);
            }
            catch (Exception ex)
            {
                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().DirectoryNotFoundErrorMessage;

                this.RaiseRenameErrorMessenger(message);
            }
        }
        private void RaiseRenameErrorMessenger(string message)
        {
            this.ExecuteUIThreadAction(() =>
            {
                this.ErrorMessenger.Raise(new Message(message), m =>
                {
                    var result = m.Response as bool?;
                });
            });
        }

        /// <summary>
        /// Runs on the UI thread and matches items by Header only. Each current child of the root
        /// goes to hasList when MediaList already has an entry with that header, and to addList
        /// otherwise. An exception during the scan is logged, and the lists gathered so far are
        /// still applied.
        /// </summary>
        private void OnChildrenCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.ExecuteUIThreadAction(() =>
            {
                ObservableCollection<UrmMediaTreeViewItemViewModel> nowList = this.MediaList ?? new ObservableCollection<UrmMediaTreeViewItemViewModel>();

                ObservableCollection<UrmMediaTreeViewItemViewModel> hasList = new ObservableCollection<UrmMediaTreeViewItemViewModel>();
                ObservableCollection<UrmMediaTreeViewItemViewModel> addList = new ObservableCollection<UrmMediaTreeViewItemViewModel>();
                try
                {
                    this.Collection[0].Children.ToList().ForEach(o =>
                    {
                        if (nowList.Any(x => x.Header.Equals(o.Header)))
                        {
                            hasList.Add(o);
                        }
                        else
                        {
                            addList.Add(o);
                        }
                        Mouse.OverrideCursor = null;
                    });
                }
                catch (Exception ex)
                {
                    Logger.WriteWarn("Exception has occurred! exception={0}", ex.ToString());
                }

                // MediaList entries whose header is not in hasList are removed and disposed, while
                // kept entries remain as their existing instances; the new children are then
                // merged in order. While MediaList is still null, the collected new children
                // become the list itself.
                if (this.MediaList != null)
                {
                    if (this.MediaList.Any())
                    {
                        List<UrmMediaTreeViewItemViewModel> rmList = null;

                        rmList = this.MediaList.ToList().Where(x => !hasList.Any(y => x.Header.Equals(y.Header))).ToList();
                        if (rmList != null)
                        {
                            this.RemoveChildren(rmList);
                        }
                    }
                    this.ConcatDriveList(addList);
                }
                else
                {
                    this.MediaList = addList;
                }
            });
        }
        /// <summary>
        /// Builds the target order, then moves or inserts one index at a time so MediaList stays
        /// the same collection instance. The second OrderBy is stable, so items end up ordered by
        /// MediaType with ties in Path order. Example: list [B type 1, A type 0] plus new C type 0
        /// gives A, C, B. A moves from 1 to 0, C is inserted at 1, and B stays at 2.
        /// </summary>
        protected void ConcatDriveList(IEnumerable<UrmMediaTreeViewItemViewModel> addList) // NrmxxxをNrmyyyの上に表示するため
        {
            ObservableCollection<UrmMediaTreeViewItemViewModel> clist =
                this.MediaList.ToList().Concat(addList)
                    .OrderBy(x => x.Path)
                    .OrderBy(x => x.MediaType)
                    .ToObservableCollection();

            UrmMediaTreeViewItemViewModel selected = this.MediaList.FirstOrDefault(x => x.IsSelected);

            for (int i = 0; i < clist.Count; i++)
            {
                int di = this.MediaList.IndexOf(clist[i]);

                if (di != -1)
                {
                    this.MediaList.Move(di, i);
                }
                else
                {
                    this.MediaList.Insert(i, clist[i]);
                }
            }
            if (selected != null)
            {
                selected.IsSelected = true;
            }
        }
        /// <summary>
        /// The item is taken out of MediaList before Dispose runs, so the list never holds a
        /// disposed item.
        /// </summary>
        private void RemoveChild(UrmMediaTreeViewItemViewModel vm)
        {
            this.MediaList.Remove(vm);
            vm.Dispose();
        }
        private void RemoveChildren(IEnumerable<UrmMediaTreeViewItemViewModel> removeList)
        {
            removeList.Foreach(this.RemoveChild);
        }
        private void OnNewFolderCompleted(object sender, NewFolderCompletedEventArgs e)
        {
            // Only a completion whose path equals the server path from the last request is acted
            // on. The selected item is then treated as a directory view model and receives both
            // paths. The stored pair is reset to its default, so a repeated event for that path
            // does nothing.
            if (e.Path == createdFolderPath.Value)
            {
                (this.SelectedItem as UrmMediaTreeViewDirectoryViewModel).OpenAndSelectionChange(createdFolderPath);
                createdFolderPath = new KeyValuePair<string, string>();
            }
        }
        #endregion
    }
}
