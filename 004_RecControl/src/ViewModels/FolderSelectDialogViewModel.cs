/*
 * Backs a dialog that lets the user pick a local folder, or a file whose header matches a pattern
 * when files are shown, from a media tree, and create new folders in it. Initialize puts a single
 * root node in Collection and exposes that root's Children as MediaList. SetCurrentFolder marks
 * the starting selection, and CheckInputValue tests the chosen item's header against
 * VisibleExtension. The new-folder flow starts at NewFolderConfirmCommand;
 * NewFolderConfirmMessenger then asks the view for a name. NewFolderAction validates the name and
 * creates the directory under SelectedItem, reporting each failure through ErrorMessenger on the
 * UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using RecControl.MVVM;
using RecControl.Behaviors;
using Utility;

namespace RecControl.ViewModels
{
    public class FolderSelectDialogViewModel : MediaTreeViewControlViewModel
    {
        #region Fields
        ObservableCollection<MediaTreeViewItemViewModel> mediaList;
        private string caption;
        private string message;
        private object okbuttonContent;
        private object cancelButtonContent;
        private Command newFolderConfirmCommand;
        private Messenger newFolderConfirmMessenger;
        private bool isFileVisible;
        private string visibleExtension; // (ex) .*\\.(xml|mxf)$
        #endregion

        #region Constructor
        /// <summary>
        /// The base constructor receives both arguments. Setting IsFileVisible again through the
        /// property, not the field, raises its change notice and also sets IsEnableFolderMake,
        /// which the plain field assignment in Initialize does not do.
        /// </summary>
        public FolderSelectDialogViewModel(bool isFileVisible = false, string visibleExtension = "") : base(isFileVisible, visibleExtension)
        {
            this.IsFileVisible = isFileVisible;
        }
        #endregion

        #region Properties
        public ObservableCollection<MediaTreeViewItemViewModel> MediaList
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

        public bool IsFileVisible
        {
            get { return this.isFileVisible; }
            set
            {
                this.isFileVisible = value;
                this.NotifyPropertyChanged("IsFileVisible");
                // Folder creation is allowed only while files are hidden: true turns
                // IsEnableFolderMake off, and false turns it on.
                if (value == true)
                {
                    this.IsEnableFolderMake = false;
                }
                else
                {
                    this.IsEnableFolderMake = true;
                }
            }
        }

        public bool IsEnableFolderMake
        {
            get;
            set;
        }

        public string VisibleExtension
        {
            get { return this.visibleExtension; }
            set
            {
                this.visibleExtension = value;
                this.NotifyPropertyChanged("VisibleExtension");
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
        /// Returns null when the selected item's header matches VisibleExtension as a
        /// case-insensitive regular expression, and the localized not-selected message otherwise,
        /// so callers treat a non-null result as the error to show. SelectedItem must be set before
        /// this is called.
        /// </summary>
        public string CheckInputValue()
        {
            string err = null;

            Regex r = new Regex(this.visibleExtension, RegexOptions.IgnoreCase);

            if (!r.IsMatch(this.SelectedItem.Header.ToString()))
            {
                err = LangResource.XmlResources.GetXmlResources().ServerImportNotSelectedMessage;
            }
            return err;
        }

        /// <summary>
        /// Selects the node found for path. If SearchItem throws or finds nothing, it falls back to
        /// the deepest node reached by following expanded nodes down from MediaList, or to the
        /// first MediaList entry when no top-level node is expanded.
        /// </summary>
        public void SetCurrentFolder(string path)
        {
            MediaTreeViewItemViewModel itemViewModel;

            try
            {
                itemViewModel = this.SearchItem(path);
            }
            catch
            {
                itemViewModel = null;
            }
            if (itemViewModel == null)
            {
                MediaTreeViewItemViewModel selected = this.MediaList.FirstOrDefault(x => x.IsExpanded);

                itemViewModel = selected;
                // Walks one level per pass, taking the first expanded child each time. Example:
                // top-level A is expanded, its child B is expanded, and none of B's children are.
                // The passes visit A and then B, the next lookup returns null, and selected ends
                // as B.
                while (itemViewModel != null)
                {
                    selected = itemViewModel;
                    itemViewModel = selected.Children.FirstOrDefault(x => x.IsExpanded);
                }

                if (selected == null)
                    selected = this.MediaList.FirstOrDefault();
                itemViewModel = selected;
            }
            itemViewModel.IsSelected = true;
            this.SelectedItem = itemViewModel;
        }

        /// <summary>
        /// Stores the settings straight into the fields, then builds one root node with the
        /// localized list title. Collection holds only that root, while MediaList is assigned the
        /// root's own Children collection, so changes to the root's children show up in MediaList
        /// directly.
        /// </summary>
        protected override void Initialize(bool isFileVisible = false, string visibleExtension = "")
        {
            this.isFileVisible = isFileVisible;
            this.visibleExtension = visibleExtension;
            var root = new MediaTreeViewItemViewModel(isFileVisible, visibleExtension)
            {
                Header = LangResource.XmlResources.GetXmlResources().MediaListTitle,
                MediaType = MediaTypes.RootMedia
            };

            root.ReferenceDriveChildren();
            this.Collection = new ObservableCollection<MediaTreeViewItemViewModel> { root };
            this.MediaList = root.Children;
        }
        /// <summary>
        /// Shows the wait cursor while each non-null item in Collection is disposed, then clears
        /// the override. Setting Collection to null afterwards makes a second Dispose call skip
        /// this block; the base class then does its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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

            // Asks the view for a name with an empty message. Any reply that is not a non-empty
            // string, such as a cancelled prompt, ends the flow without creating a folder.
            this.NewFolderConfirmMessenger.Raise(new Message(string.Empty), m =>
            {
                string name = m.Response as string;

                if (name.IsNullOrEmpty())
                {
                    return;
                }
                this.NewFolderAction(name);
            });
        }
        private void NewFolderAction(string name)
        {
            Logger.WriteOperation("Clicked NewFolder OK.");

            // Without a path on the selected item there is no parent to create in, so only the
            // create-folder error is shown.
            if (string.IsNullOrEmpty(this.SelectedItem.Path))
            {
                Logger.WriteWarn("Current Directory is Null");
                string message = LangResource.XmlResources.GetXmlResources().CreateFolderErrorMessage;

                this.RaiseRenameErrorMessenger(message);
                return;
            }
            try
            {
                Logger.WriteInfo("CurrentDirectory: {0}, name: {1}", this.SelectedItem.Path, name);

                // Normalizes the parent path with a trailing separator, appends the name, and
                // normalizes the result again; any difference means the name changed the path.
                // Example: parent C:\data and name ..\x give C:\data\..\x, which normalizes to
                // C:\x, so the request is refused.
                string selectedItemPath = System.IO.Path.GetFullPath(this.SelectedItem.Path + "\\") + name;
                string fullpath = System.IO.Path.GetFullPath(selectedItemPath);

                Logger.WriteInfo("destPath: {0}", fullpath);

                if (fullpath != selectedItemPath)
                {
                    string message = LangResource.XmlResources.GetXmlResources().CreateFolderErrorMessage;

                    this.RaiseRenameErrorMessenger(message);
                    return;
                }

                // An existing directory of that name is reported with the overwrite message and is
                // not reused.
                if (Directory.Exists(fullpath))
                {
                    this.RaiseRenameErrorMessenger(LangResource.XmlResources.GetXmlResources().MediaListNewFolderOrverWriteErrorMessage);
                    return;
                }
                // The selected item must be a directory view model, or this cast throws. IsCreated
                // is set before CreateDirectory runs, and each handler below sets it back to false
                // when creation fails.
                MediaTreeViewDirectoryViewModel directoryViewModel = (MediaTreeViewDirectoryViewModel)this.SelectedItem;

                directoryViewModel.IsCreated = true;

                Directory.CreateDirectory(fullpath);
            }
            catch (PathTooLongException ex)
            {
                // PathTooLongException and DirectoryNotFoundException derive from IOException, so
                // their handlers must stay ahead of the IOException one to show their own
                // messages. UnauthorizedAccessException is not an IOException and has its own
                // handler.
                MediaTreeViewDirectoryViewModel directoryViewModel = (MediaTreeViewDirectoryViewModel)this.SelectedItem;

                directoryViewModel.IsCreated = false;

                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().CreateFolderErrorMessage;

                this.RaiseRenameErrorMessenger(message);
            }
            catch (UnauthorizedAccessException ex)
            {
                MediaTreeViewDirectoryViewModel directoryViewModel = (MediaTreeViewDirectoryViewModel)this.SelectedItem;

                directoryViewModel.IsCreated = false;

                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().MediaListDeleteFileOtherUseErrorMessage;

                this.RaiseRenameErrorMessenger(message);
            }
            catch (DirectoryNotFoundException ex)
            {
                MediaTreeViewDirectoryViewModel directoryViewModel = (MediaTreeViewDirectoryViewModel)this.SelectedItem;

                directoryViewModel.IsCreated = false;

                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().DirectoryNotFoundErrorMessage;
                this.RaiseRenameErrorMessenger(message);
            }
            catch (IOException ex)
            {
                MediaTreeViewDirectoryViewModel directoryViewModel = (MediaTreeViewDirectoryViewModel)this.SelectedItem;

                directoryViewModel.IsCreated = false;
                Logger.WriteWarn(ex.Message);
                string message = LangResource.XmlResources.GetXmlResources().DirectoryNotFoundErrorMessage;

                this.RaiseRenameErrorMessenger(message);
            }
        }
        /// <summary>
        /// Raises ErrorMessenger through ExecuteUIThreadAction. The reply is read as a nullable
        /// bool, but no later step depends on it.
        /// </summary>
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
        #endregion
    }
}
