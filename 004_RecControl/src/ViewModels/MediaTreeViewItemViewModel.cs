/*
 * Builds a tree node for a media browser whose root can list the machine's drives as child nodes
 * and keep that list in step with the system on each refresh. The MediaType setter loads an icon
 * image for the node, and IconImage and VolumeLabel raise change notifications for binding.
 * ReferenceDriveChildren gathers the usable drives, splits them into ones already shown and new
 * ones by matching Header, removes vanished nodes, and merges the new ones in sorted order through
 * ConcatDriveList. Removed or redundant node instances are disposed once they leave the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

using RecControl.Utilitys;
using Utility;
using Utility.ExtentionMethods;

using RecControl.Properties;

using RecControl.MVVM.Controls;

namespace RecControl.ViewModels
{
    /// <summary>
    /// Tree node carrying a media type, icon, label and path, plus the drive-refresh logic used
    /// when this node holds drives as children.
    /// </summary>
    public class MediaTreeViewItemViewModel : TreeViewItemViewModelBase<MediaTreeViewItemViewModel>
    {
        #region init

        /// <summary>
        /// Passed unchanged to every drive node created here, so that each child applies the same
        /// file visibility and extension filter.
        /// </summary>
        private bool isFileVisible;

        private string visibleExtension;

        private MediaTypes mediaType = MediaTypes.Directory;

        /// <summary>
        /// Defaults give a node that shows directories only, with an empty extension filter.
        /// </summary>
        public MediaTreeViewItemViewModel(bool isFileVisible = false, string visibleExtension = "")
        {
            this.isFileVisible = isFileVisible;
            this.visibleExtension = visibleExtension;
        }

        #endregion

        #region MediaType

        public MediaTypes MediaType
        {
            get
            {
                return mediaType;
            }

            // Assigning a type also replaces the icon, so IconImage raises its own change
            // notification before MediaType does.
            set
            {
                mediaType = value;

                var img = new BitmapImage();

                img.BeginInit();
                // The image path is relative and comes from MediaImageTypeEx.ToImagePath for the
                // new type.
                img.UriSource = new Uri(MediaImageTypeEx.ToImagePath(mediaType), UriKind.Relative);
                img.EndInit();

                IconImage = img;

                NotifyPropertyChanged( "MediaType" );
            }
        }

        #endregion

        #region IconImage

        // Image Icon Attribute
        private ImageSource iconImage;

        public ImageSource IconImage
        {
            // Method for returning Attribute value when IconImage is accessed.
            get
            {
                return iconImage;
            }

            // Method to set the Attribute when value is assigned to IconImage
            set
            {
                iconImage = value;
                NotifyPropertyChanged("IconImage");
            }
        }

        #endregion

        #region VolumeLabel

        // Volume Label Attribute
        private string volumeLabel;

        /// <summary>
        /// VolumeLabel
        /// </summary>
        public string VolumeLabel
        {
            get
            {
                return volumeLabel;
            }

            set
            {
                volumeLabel = value;
                NotifyPropertyChanged("VolumeLabel");
            }
        }

        #endregion

        #region Path

        // Path Attribute
        private string path;

        public string Path
        {
            get
            {
                return path;
            }

            // Unlike the other properties, setting Path raises no change notification, so a bound
            // view will not pick up a later change.
            set
            {
                path = value;
            }
        }

        #endregion

        #region HasDummy

        /// <summary>
        /// True only when Children exists, is not empty, and its first entry is a
        /// MediaTreeViewDummyViewModel.
        /// </summary>
        public bool HasDummy
        {
            get
            {
                return (Children != null && (Children.Any() && Children[0] is MediaTreeViewDummyViewModel));
            }
        }

        #endregion

        #region ReferenceDriveChildren

        /// <summary>
        /// Drive Children Recheck.
        /// </summary>
        public void ReferenceDriveChildren()
        {
            // Clearing a dummy first leaves Children empty but not null, so every drive found
            // below lands in addList as new.
            if (HasDummy)
            {
                ClearChildren();
            }

            // Drives already on screen are matched by Header against this list; a null Children is
            // treated as an empty list.
            var nowList = Children ?? new ObservableCollection<MediaTreeViewItemViewModel>();
            var hasList = new ObservableCollection<MediaTreeViewItemViewModel>();
            var addList = new ObservableCollection<MediaTreeViewItemViewModel>();

            try
            {
                DriveInfo.GetDrives().ToList().ForEach(o =>
                {
                    // The wait cursor is set for each drive, and the finally block clears it once
                    // the loop ends or throws.
                    Mouse.OverrideCursor = Cursors.Wait;

                    // Drives that are not ready are skipped; Unknown, NoRootDirectory, CDRom and
                    // Ram drives are skipped by the switch.
                    if (o.IsReadyEx())
                    {
                        System.IO.DriveType driveType = o.GetDriveType();

                        switch (driveType)
                        {
                            case DriveType.Unknown:
                                break;

                            case DriveType.NoRootDirectory:
                                break;

                            case DriveType.Fixed:
                                // A fixed drive is listed only if its root directory can be
                                // enumerated.
                                if (AccessCheck(o.Name))
                                {
                                    Logger.WriteInfo("Get Drive. Name: {0}, VolumeLabel: {1}, Type: {2}, DriveFormat: {3}", o.Name, o.VolumeLabel, o.DriveType, o.DriveFormat);

                                    var drive = new MediaTreeViewDirectoryViewModel(this, o.Name, o.VolumeLabel, MediaTypes.Drive_Fix, 1, isFileVisible, visibleExtension);

                                    // A match means the drive is already shown; this new instance
                                    // then only stands in hasList to mark it as kept and is
                                    // disposed later.
                                    if (nowList.Any(x => x.Header.Equals(drive.Header)))
                                    {
                                        hasList.Add(drive);
                                    }
                                    else
                                    {
                                        addList.Add(drive);
                                    }
                                }
                                break;

                            case DriveType.CDRom:
                                break;

                            case DriveType.Removable:
                                var label = o.VolumeLabel;
                                // An empty volume label is replaced with "REMOVABLE DISK" for both
                                // the log and the node.
                                if (string.Empty.Equals(label))
                                {
                                    label = "REMOVABLE DISK";
                                }

                                if (AccessCheck(o.Name))
                                {
                                    Logger.WriteInfo("Get Drive. Name: {0}, VolumeLabel: {1}, Type: {2}, DriveFormat: {3}", o.Name, label, o.DriveType, o.DriveFormat);

                                    var drive = new MediaTreeViewDirectoryViewModel(this, o.Name, label, MediaTypes.Drive_Removable, 1, isFileVisible, visibleExtension);

                                    if (nowList.Any(x => x.Header.Equals(drive.Header)))
                                    {
                                        hasList.Add(drive);
                                    }
                                    else
                                    {
                                        addList.Add(drive);
                                    }
                                }
                                break;

                            case DriveType.Network:

                                // Backslashes are stripped and single quotes escaped for the WMI
                                // query, so a name such as "Z:\" becomes "Z:".
                                var search = o.Name.Replace("\\", string.Empty).Replace("'", "\\'");

                                try
                                {
                                    // Runs the WMI query on a worker task, but the next call
                                    // blocks this thread until it returns.
                                    Task<string> task = Task.Run(() =>
                                    {
                                        var networkName = string.Empty;

                                        using (var ms = new System.Management.ManagementObjectSearcher())
                                        {
                                            ms.Query.QueryString = "SELECT * FROM Win32_NetworkConnection WHERE LocalName = '" + search + "'";
                                            var oMC = ms.Get();

                                            var oMO = oMC.Cast<System.Management.ManagementObject>().FirstOrDefault();
                                            if (oMO != null)
                                            {
                                                // The RemoteName of the first matching
                                                // Win32_NetworkConnection becomes the node's label.
                                                networkName = oMO["RemoteName"].ToString();
                                            }
                                        }

                                        return networkName;
                                    });

                                    task.Wait();

                                    // A network drive with no matching connection, or an empty
                                    // remote name, is not listed.
                                    if (!string.IsNullOrEmpty(task.Result))
                                    {
                                        Logger.WriteInfo("Get Drive. Name: {0}, VolumeLabel: {1}, Type: {2}, DriveFormat: {3}", o.Name, task.Result, o.DriveType, o.DriveFormat);

                                        var drive = new MediaTreeViewDirectoryViewModel(this, o.Name, task.Result, MediaTypes.Drive_Network, 1, isFileVisible, visibleExtension);

                                        if (nowList.Any(x => x.Header.Equals(drive.Header)))
                                        {
                                            hasList.Add(drive);
                                        }
                                        else
                                        {
                                            addList.Add(drive);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failed lookup drops only this network drive and is written
                                    // to the console, not the logger.
                                    Console.WriteLine(ex.Message);
                                }
                                break;

                            case DriveType.Ram:
                                break;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.WriteWarn("Exception has occurred! exception={0}", ex.ToString());

                // With an existing tree, a failure leaves Children untouched and disposes every
                // node built so far. With no tree yet, control falls through and whatever drives
                // were gathered become the children.
                if (Children != null)
                {
                    addList.Foreach(x => x.Dispose());
                    hasList.Foreach(x => x.Dispose());
                    return;
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

            // UI drive deletion
            if (Children != null)
            {
                var removeList = new List<MediaTreeViewItemViewModel>(); 
                
                if (HasDummy)
                {
                    removeList = Children.ToList();
                }
                else
                {
                    // Keeps every current child whose Header appears in hasList and marks all
                    // others for removal, so drives that have disappeared leave the tree.
                    removeList = Children.ToList().Where(x => hasList.All(y => !x.Header.Equals(y.Header))).ToList();
                }

                RemoveChildren(removeList);

                // Drive addition&reordering
                ConcatDriveList(addList);

                // reset
                hasList.Foreach(x => x.Dispose());
            }
            else
            {
                Children = addList;
            }
        }

        #endregion

        #region Virtuals

        protected void ClearChildren()
        {
            // The snapshot lets each child be disposed after it has left the collection.
            var removeList = Children.ToList();

            Children.Clear();

            removeList.Foreach(x => x.Dispose());
        }

        protected void RemoveChild(MediaTreeViewItemViewModel vm)
        {
            Children.Remove(vm);
            vm.Dispose();
        }
        
        protected void RemoveChildren(IEnumerable<MediaTreeViewItemViewModel> removeList)
        {
            removeList.Foreach(RemoveChild);
        }

        private void ConcatDriveList(IEnumerable<MediaTreeViewItemViewModel> addList)
        {
            // Because the second OrderBy is stable, nodes end up grouped by MediaType and ordered
            // by Path within each type; for example, two fixed drives "D:\" and "C:\" come out as
            // C then D.
            var list = Children.ToList().Concat(addList).OrderBy(x => x.Path).OrderBy(x => x.MediaType).ToObservableCollection();

            // The selected node is remembered before the reordering, so it can be marked selected
            // again after the moves.
            var isSelectedVm = Children.FirstOrDefault(x => x.IsSelected);

            // Walks the sorted list by position, moving children already present to index i and
            // inserting new ones at i, so Children is updated in place rather than replaced.
            for (var i = 0; i < list.Count; i++)
            {
                var index = Children.IndexOf(list[i]);
                if (index != -1)
                {
                    Children.Move(index, i);
                }
                else
                {
                    Children.Insert(i, list[i]);
                }
            }

            if (isSelectedVm != null) isSelectedVm.IsSelected = true;
        }

        /// <summary>
        /// Any exception from listing the root's subdirectories, such as denied access or an
        /// unreadable device, makes the drive count as not accessible.
        /// </summary>
        private bool AccessCheck(string path)
        {
            try
            {
                var dirs = new DirectoryInfo(path);
                dirs.GetDirectories();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
