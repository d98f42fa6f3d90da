/*
 * Holds the application's user-facing texts as one flat set of string properties that
 * XmlSerializer fills from a language resource XML document. Each property carries an XmlElement
 * attribute, and that attribute's name is the child element read into the property. The resource
 * file therefore has to match the element names, not the C# property names. The class has no
 * logic, no constructor of its own and no validation: the serializer creates it through the
 * implicit parameterless constructor and calls each setter for which it finds a matching element.
 * With no XmlRoot attribute, the root element defaults to the type name XmlResourceInfo unless the
 * serializer is built with another root.
 */
using System.Xml.Serialization;

namespace LangResource
{
    /// <summary>
    /// Every member is a public string with a public getter and setter, which XmlSerializer needs
    /// to both read and write it; a property without a public setter would be skipped on load. If
    /// an element is missing from the resource file, its property stays null. An empty element such
    /// as &lt;dialogOK/&gt; gives an empty string instead. Code that shows these texts can
    /// therefore meet two different kinds of missing text.
    /// </summary>
    public class XmlResourceInfo
    {
        /// <summary>
        /// Element matching is case-sensitive and literal. With
        /// &lt;applicationTitle&gt;Sample&lt;/applicationTitle&gt;, ApplicationTitle becomes
        /// "Sample". With &lt;ApplicationTitle&gt;Sample&lt;/ApplicationTitle&gt;, nothing matches
        /// and the property stays null.
        /// </summary>
        [XmlElement("applicationTitle")]
        public string ApplicationTitle { get; set; }

        /// <summary>
        /// Each dialog button text is its own element, and nothing here makes them appear together.
        /// A resource file that supplies dialogOK but not dialogCANCEL loads without error and
        /// leaves DialogCANCEL null.
        /// </summary>
        [XmlElement("dialogCANCEL")]
        public string DialogCANCEL { get; set; }

        [XmlElement("dialogOK")]
        public string DialogOK { get; set; }

        /// <summary>
        /// The YES and NO texts are separate from OK and CANCEL, so a language can word them
        /// differently. No value here falls back to another when its element is absent.
        /// </summary>
        [XmlElement("dialogYES")]
        public string DialogYES { get; set; }

        [XmlElement("dialogNO")]
        public string DialogNO { get; set; }

        /// <summary>
        /// Elements with no matching property are skipped by XmlSerializer rather than raising an
        /// error. A misspelled tooltip key in a resource file therefore fails silently and leaves
        /// this property null.
        /// </summary>
        [XmlElement("browseTooltip")]
        public string BrowseTooltip { get; set; }

        /// <summary>
        /// The authentication dialog's title and message are two independent keys. Renaming either
        /// XmlElement name makes existing resource files stop filling it, because the old element
        /// no longer matches any member.
        /// </summary>
        [XmlElement("authenticationDialogTitle")]
        public string AuthenticationDialogTitle { get; set; }

        [XmlElement("authenticationDialogMessage")]
        public string AuthenticationDialogMessage { get; set; }

        /// <summary>
        /// The prefix text is stored exactly as the element holds it. This class does no trimming,
        /// padding or joining with port numbers.
        /// </summary>
        [XmlElement("playPortPrefix")]
        public string PlayPortPrefix { get; set; }

        /// <summary>
        /// The play and recording prefixes are read independently, so one can be present while the
        /// other is null. Anything that combines them has to cope with that.
        /// </summary>
        [XmlElement("recordingPortPrefix")]
        public string RecordingPortPrefix { get; set; }

        /// <summary>
        /// The element text is copied verbatim. Characters that XML reserves, such as &lt; and
        /// &amp;, must appear escaped in the file, and the serializer unescapes them before the
        /// setter runs.
        /// </summary>
        [XmlElement("rpPortDisplay")]
        public string RpPortDisplay { get; set; }

        /// <summary>
        /// A missing forceQuitButton element does not stop the rest of the document from loading.
        /// Only this property stays null.
        /// </summary>
        [XmlElement("forceQuitButton")]
        public string ForceQuitButton { get; set; }

        /// <summary>
        /// The five global menu entries are separate keys rather than a list. Adding a menu entry
        /// takes a new property with its own XmlElement name.
        /// </summary>
        [XmlElement("globalMenuPaneSingle")]
        public string GlobalMenuPaneSingle { get; set; }

        [XmlElement("globalMenuPaneMulti")]
        public string GlobalMenuPaneMulti { get; set; }

        [XmlElement("globalMenuPaneSettings")]
        public string GlobalMenuPaneSettings { get; set; }

        [XmlElement("globalMenuPaneHelp")]
        public string GlobalMenuPaneHelp { get; set; }

        [XmlElement("globalMenuPaneExit")]
        public string GlobalMenuPaneExit { get; set; }

        /// <summary>
        /// Submenu entries are flat members named after their parent pane; the serializer sees no
        /// nesting. In the XML, globalMenuPaneHelpSubMenuHelp is a direct child of the root like
        /// every other key.
        /// </summary>
        [XmlElement("globalMenuPaneHelpSubMenuHelp")]
        public string GlobalMenuPaneHelpSubMenuHelp { get; set; }

        [XmlElement("globalMenuPaneHelpSubMenuAbout")]
        public string GlobalMenuPaneHelpSubMenuAbout { get; set; }

        /// <summary>
        /// The about dialog's caption and two buttons are read as three unrelated strings. Nothing
        /// checks that a resource file provides them as a set.
        /// </summary>
        [XmlElement("aboutDlgCaption")]
        public string AboutDlgCaption { get; set; }

        [XmlElement("aboutDlgLicenceInfoButton")]
        public string AboutDlgLicenceInfoButton { get; set; }

        [XmlElement("aboutDlgCloseButton")]
        public string AboutDlgCloseButton { get; set; }

        /// <summary>
        /// To the serializer HelpPath is an ordinary string. Nothing here checks that it is a valid
        /// path or that the file exists, and a relative path stays relative.
        /// </summary>
        [XmlElement("helpPath")]
        public string HelpPath { get; set; }

        /// <summary>
        /// EulaPath follows the same rule as HelpPath: the text is stored as written, and an absent
        /// element leaves it null rather than empty.
        /// </summary>
        [XmlElement("eulaPath")]
        public string EulaPath { get; set; }

        #region Server tree

        /// <summary>
        /// The #region blocks only group the source; they have no effect on which elements are read
        /// or on their expected order in the file.
        /// </summary>
        [XmlElement("serverTreeServerType")]
        public string ServerTreeServerType { get; set; }

        [XmlElement("serverTreeServerFreeSpace")]
        public string ServerTreeServerFreeSpace { get; set; }

        /// <summary>
        /// Connect and disconnect menu texts are separate keys, so a translation can leave one out
        /// without affecting the other.
        /// </summary>
        [XmlElement("serverTreeConnectContextMenu")]
        public string ServerTreeConnectContextMenu { get; set; }

        [XmlElement("serverTreeDisconnectContextMenu")]
        public string ServerTreeDisconnectContextMenu { get; set; }

        /// <summary>
        /// These urm-prefixed context menu keys sit in the server tree region, but matching depends
        /// only on the element name given here.
        /// </summary>
        [XmlElement("urmMediaTreeMountContextMenu")]
        public string UrmMediaTreeMountContextMenu { get; set; }

        [XmlElement("urmMediaTreeUnmountContextMenu")]
        public string UrmMediaTreeUnmountContextMenu { get; set; }

        /// <summary>
        /// Loading a text for the format command does not trigger any confirmation behavior. The
        /// matching confirm dialog texts are separate keys further down in the media list region.
        /// </summary>
        [XmlElement("urmMediaTreeFormatContextMenu")]
        public string UrmMediaTreeFormatContextMenu { get; set; }
        #endregion

        #region Server list

        /// <summary>
        /// Each column header of the server list is a separate element. A missing header leaves its
        /// own property null and does not affect the other columns.
        /// </summary>
        [XmlElement("serverListHeaderName")]
        public string ServerListHeaderName { get; set; }

        [XmlElement("serverListHeaderDateModified")]
        public string ServerListHeaderDateModified { get; set; }

        [XmlElement("serverListHeaderType")]
        public string ServerListHeaderType { get; set; }

        [XmlElement("serverListHeaderSize")]
        public string ServerListHeaderSize { get; set; }

        /// <summary>
        /// The status and transfer status headers are distinct keys, so the file has to supply both
        /// if both columns need a caption.
        /// </summary>
        [XmlElement("serverListHeaderStatus")]
        public string ServerListHeaderStatus { get; set; }

        [XmlElement("serverListHeaderTransferStatus")]
        public string ServerListHeaderTransferStatus { get; set; }

        /// <summary>
        /// The list title is independent of the column headers and can be absent while they are
        /// present.
        /// </summary>
        [XmlElement("serverListTitle")]
        public string ServerListTitle { get; set; }

        /// <summary>
        /// The delete confirmation uses a caption, a message and four button texts, each with its
        /// own element. A file may fill some and omit others, and only the omitted ones stay null.
        /// </summary>
        [XmlElement("serverListDeleteConfirmDlgCaption")]
        public string ServerListDeleteConfirmDlgCaption { get; set; }

        /// <summary>
        /// The message is taken as raw element text; any placeholder or line break it contains
        /// reaches callers unchanged.
        /// </summary>
        [XmlElement("serverListDeleteConfirmDlgMessage")]
        public string ServerListDeleteConfirmDlgMessage { get; set; }

        [XmlElement("serverListDeleteConfirmDlgYES")]
        public string ServerListDeleteConfirmDlgYES { get; set; }

        [XmlElement("serverListDeleteConfirmDlgNO")]
        public string ServerListDeleteConfirmDlgNO { get; set; }

        /// <summary>
        /// The SKIP button text exists only for the delete confirmation dialogs. The general dialog
        /// keys at the top of the class have no SKIP entry.
        /// </summary>
        [XmlElement("serverListDeleteConfirmDlgSKIP")]
        public string ServerListDeleteConfirmDlgSKIP { get; set; }

        [XmlElement("serverListDeleteConfirmDlgCANCEL")]
        public string ServerListDeleteConfirmDlgCANCEL { get; set; }

        /// <summary>
        /// The indicator dialog's caption and message are separate from the confirmation dialog's
        /// texts, so the two dialogs can be worded differently.
        /// </summary>
        [XmlElement("serverListDeleteIndicatorDlgCaption")]
        public string ServerListDeleteIndicatorDlgCaption { get; set; }

        [XmlElement("serverListDeleteIndicatorDlgMessage")]
        public string ServerListDeleteIndicatorDlgMessage { get; set; }

        [XmlElement("serverListDeleteToolTip")]
        public string ServerListDeleteToolTip { get; set; }

        [XmlElement("serverListDeleteContextMenu")]
        public string ServerListDeleteContextMenu { get; set; }

        /// <summary>
        /// The partial transfer menu text has its own element. The partial transfer dialog's title
        /// comes from another key, serverListPartialTransferText, read into
        /// PartialTransferDialogTitle below.
        /// </summary>
        [XmlElement("serverListPartialTransferContextMenu")]
        public string ServerListPartialTransferContextMenu { get; set; }

        [XmlElement("serverListRenameToolTip")]
        public string ServerListRenameToolTip { get; set; }

        [XmlElement("serverListRenameContextMenu")]
        public string ServerListRenameContextMenu { get; set; }

        /// <summary>
        /// Play, select-all, refresh and stop-transfer menu texts are flat siblings. Their order
        /// here decides only the element order when an instance is written back out.
        /// </summary>
        [XmlElement("serverListPlayContextMenu")]
        public string ServerListPlayContextMenu { get; set; }

        [XmlElement("serverListAllSelectContextMenu")]
        public string ServerListAllSelectContextMenu { get; set; }

        [XmlElement("serverListRefreshContextMenu")]
        public string ServerListRefreshContextMenu { get; set; }

        [XmlElement("serverListTransferStopContextMenu")]
        public string ServerListTransferStopContextMenu { get; set; }
        #endregion

        #region Transfer

        /// <summary>
        /// The transmit and retrieve tooltips are the only two keys in this region, and either may
        /// be absent independently.
        /// </summary>
        [XmlElement("transmitToolTip")]
        public string TransmitToolTip { get; set; }

        [XmlElement("retrieveToolTip")]
        public string RetrieveToolTip { get; set; }
        #endregion

        #region Media list

        /// <summary>
        /// The media list has its own set of column headers. They do not share values with the
        /// server list headers even where the wording may match.
        /// </summary>
        [XmlElement("mediaListHeaderName")]
        public string MediaListHeaderName { get; set; }

        [XmlElement("mediaListHeaderDateModified")]
        public string MediaListHeaderDateModified { get; set; }

        //types
        [XmlElement("mediaListHeaderType")]
        public string MediaListHeaderType { get; set; }

        [XmlElement("mediaListHeaderSize")]
        public string MediaListHeaderSize { get; set; }

        /// <summary>
        /// The media list title and the urm media list title are separate keys, so each list can
        /// get its own caption.
        /// </summary>
        [XmlElement("mediaListTitle")]
        public string MediaListTitle { get; set; }

        [XmlElement("urmMediaListTitle")]
        public string UrmMediaListTitle { get; set; }

        [XmlElement("mediaListDeleteConfirmDlgCaption")]
        public string MediaListDeleteConfirmDlgCaption { get; set; }

        /// <summary>
        /// This delete message is separate from the server list's delete message, and each must be
        /// present in the file to be filled.
        /// </summary>
        [XmlElement("mediaListDeleteConfirmDlgMessage")]
        public string MediaListDeleteConfirmDlgMessage { get; set; }

        /// <summary>
        /// Although this key sits in the media list region, it is read from
        /// urmMediaTreeFormatConfirmDlgMessage like any other element, wherever that element
        /// appears in the root.
        /// </summary>
        [XmlElement("urmMediaTreeFormatConfirmDlgMessage")]
        public string UrmMediaTreeFormatConfirmDlgMessage { get; set; }

        [XmlElement("mediaListDeleteToolTip")]
        public string MediaListDeleteToolTip { get; set; }

        /// <summary>
        /// The folder creation dialog's title and subtitle are independent elements. A missing
        /// subtitle leaves only that property null.
        /// </summary>
        [XmlElement("folderCreateDialogTitle")]
        public string FolderCreateDialogTitle { get; set; }

        [XmlElement("folderCreateDialogSubTitle")]
        public string FolderCreateDialogSubTitle { get; set; }

        /// <summary>
        /// Only the message text is stored here. Which starting characters are refused is not
        /// recorded in this class.
        /// </summary>
        [XmlElement("urmCreateFolderStartCharError")]
        public string UrmCreateFolderStartCharError { get; set; }

        [XmlElement("urmFolderNameError")]
        public string UrmFolderNameError { get; set; }

        /// <summary>
        /// These media list button texts copy the server list's YES, NO, SKIP and CANCEL set under
        /// their own names, so the two sets can differ per language.
        /// </summary>
        [XmlElement("mediaListDeleteConfirmDlgYES")]
        public string MediaListDeleteConfirmDlgYES { get; set; }

        [XmlElement("mediaListDeleteConfirmDlgNO")]
        public string MediaListDeleteConfirmDlgNO { get; set; }

        [XmlElement("mediaListDeleteConfirmDlgSKIP")]
        public string MediaListDeleteConfirmDlgSKIP { get; set; }

        [XmlElement("mediaListDeleteConfirmDlgCANCEL")]
        public string MediaListDeleteConfirmDlgCANCEL { get; set; }

        [XmlElement("mediaListDeleteIndicatorDlgCaption")]
        public string MediaListDeleteIndicatorDlgCaption { get; set; }

        [XmlElement("mediaListDeleteIndicatorDlgMessage")]
        public string MediaListDeleteIndicatorDlgMessage { get; set; }

        /// <summary>
        /// The format confirmation dialog has YES and NO texts only, unlike the four-button delete
        /// dialogs.
        /// </summary>
        [XmlElement("urmMediaTreeFormatConfirmDlgYES")]
        public string UrmMediaTreeFormatConfirmDlgYES { get; set; }

        [XmlElement("urmMediaTreeFormatConfirmDlgNO")]
        public string UrmMediaTreeFormatConfirmDlgNO { get; set; }

        [XmlElement("urmMediaTreeFormatConfirmDlgCaption")]
        public string UrmMediaTreeFormatConfirmDlgCaption { get; set; }
        
        /// <summary>
        /// The media list context menu texts are separate from the server list's even where their
        /// meaning matches. Changing one key never changes the other.
        /// </summary>
        [XmlElement("mediaListDeleteContextMenu")]
        public string MediaListDeleteContextMenu { get; set; }

        [XmlElement("mediaListRenameContextMenu")]
        public string MediaListRenameContextMenu { get; set; }

        [XmlElement("mediaListAllSelectContextMenu")]
        public string MediaListAllSelectContextMenu { get; set; }

        [XmlElement("mediaListRefreshContextMenu")]
        public string MediaListRefreshContextMenu { get; set; }

        /// <summary>
        /// The rename dialog's title and caption are two keys; the caption comes a few members
        /// later as renameDialogCaption.
        /// </summary>
        [XmlElement("renameDialogTitle")]
        public string RenameDialogTitle { get; set; }

        /// <summary>
        /// Here the property name and the element name differ. The property is filled from
        /// serverListPartialTransferText, so a resource file must use that element name to set
        /// PartialTransferDialogTitle.
        /// </summary>
        [XmlElement("serverListPartialTransferText")]
        public string PartialTransferDialogTitle { get; set; }

        /// <summary>
        /// The new-folder tooltip and context menu texts are separate elements, so the toolbar and
        /// the menu can show different wording.
        /// </summary>
        [XmlElement("mediaListNewFolderToolTip")]
        public string MediaListNewFolderToolTip { get; set; }

        [XmlElement("mediaListNewFolderContextMenu")]
        public string MediaListNewFolderContextMenu { get; set; }

        [XmlElement("renameDialogCaption")]
        public string RenameDialogCaption { get; set; }

        /// <summary>
        /// The partial transfer dialog caption is its own key, apart from
        /// PartialTransferDialogTitle, which is read from serverListPartialTransferText.
        /// </summary>
        [XmlElement("partialTransferDialogCaption")]
        public string PartialTransferDialogCaption { get; set; }

        [XmlElement("mediaListRenameToolTip")]
        public string MediaListRenameToolTip { get; set; }
        #endregion

        #region Job list button

        /// <summary>
        /// The button text and its tooltip are two elements. A file can supply the tooltip alone,
        /// and the button text then stays null.
        /// </summary>
        [XmlElement("jobListButton")]
        public string JobListButton { get; set; }

        [XmlElement("jobListButtonToolTip")]
        public string JobListButtonToolTip { get; set; }

        /// <summary>
        /// The warning list tooltip shares this region with the job list button but is read
        /// independently.
        /// </summary>
        [XmlElement("warningListButtonToolTip")]
        public string WarningListButtonToolTip { get; set; }
        #endregion

        #region Recording panel
        /// <summary>
        /// The recording panel title and lock text are independent keys with no default value
        /// between them.
        /// </summary>
        [XmlElement("recPanelTitle")]
        public string RecPanelTitle { get; set; }

        [XmlElement("recPanelLockText")]
        public string RecPanelLockText { get; set; }

        /// <summary>
        /// Each recording button has a label key and a tooltip key. Both must be present for both
        /// to be set.
        /// </summary>
        [XmlElement("recPanelAllRecButton")]
        public string RecPanelAllRecButton { get; set; }

        [XmlElement("recPanelAllRecButtonToolTip")]
        public string RecPanelAllRecButtonToolTip { get; set; }

        [XmlElement("recPanelSelectRecButton")]
        public string RecPanelSelectRecButton { get; set; }

        [XmlElement("recPanelSelectRecButtonToolTip")]
        public string RecPanelSelectRecButtonToolTip { get; set; }

        [XmlElement("recPanelAllStopButton")]
        public string RecPanelAllStopButton { get; set; }

        [XmlElement("recPanelAllStopButtonToolTip")]
        public string RecPanelAllStopButtonToolTip { get; set; }

        /// <summary>
        /// RecordingStart and RecordingStop are separate strings, so a translation can phrase the
        /// two states differently.
        /// </summary>
        [XmlElement("recordingStart")]
        public string RecordingStart { get; set; }

        [XmlElement("recordingStop")]
        public string RecordingStop { get; set; }
        #endregion

        #region Auto transfer and auto playback
        /// <summary>
        /// The auto transfer and auto playback texts are read as plain strings. Whether either
        /// feature is on is not stored here.
        /// </summary>
        [XmlElement("autoTransferText")]
        public string AutoTransferText { get; set; }

        [XmlElement("autoPlaybackText")]
        public string AutoPlaybackText { get; set; }
        #endregion

        #region Transfer tooltip

        /// <summary>
        /// The transfer tooltip content is stored as one raw string; any placeholders it carries
        /// are left for other code to fill.
        /// </summary>
        [XmlElement("transferToolTipContent")]
        public string TransferToolTipContent { get; set; }

        [XmlElement("remainingTimeText")]
        public string RemainingTimeText { get; set; }

        /// <summary>
        /// Both time format values are taken verbatim from the element text. The serializer does
        /// not check that a pattern or a placeholder such as {0} inside them is valid, so a broken
        /// pattern only fails where it is used.
        /// </summary>
        [XmlElement("remainingTimeFormat")]
        public string RemainingTimeFormat { get; set; }

        /// <summary>
        /// The seconds-only format is a separate key, so short remaining times can have their own
        /// wording. An absent element leaves it null rather than reusing RemainingTimeFormat.
        /// </summary>
        [XmlElement("remainingSecondTimeFormat")]
        public string RemainingSecondTimeFormat { get; set; }
        #endregion

        #region Timecode type

        /// <summary>
        /// Each timecode type label is one element. Adding a type means adding a property with its
        /// own XmlElement name.
        /// </summary>
        [XmlElement("recPanelTimecodeTypeFTC")]
        public string RecPanelTimecodeTypeFTC { get; set; }

        [XmlElement("recPanelTimecodeTypeLTC")]
        public string RecPanelTimecodeTypeLTC { get; set; }
        #endregion
        
        #region Playback panel

        /// <summary>
        /// The playback panel's keys mirror the recording panel's all-start and all-stop pairs
        /// under their own element names.
        /// </summary>
        [XmlElement("playbackPanelTitle")]
        public string PlaybackPanelTitle { get; set; }

        [XmlElement("playbackPanelAllPlayButton")]
        public string PlaybackPanelAllPlayButton { get; set; }

        [XmlElement("playbackPanelAllPlayButtonToolTip")]
        public string PlaybackPanelAllPlayButtonToolTip { get; set; }

        [XmlElement("playbackPanelAllStopButton")]
        public string PlaybackPanelAllStopButton { get; set; }

        [XmlElement("playbackPanelAllStopButtonToolTip")]
        public string PlaybackPanelAllStopButtonToolTip { get; set; }
        #endregion

        #region R/P panel

        /// <summary>
        /// The R/P panel title and its gang and auto playback texts are independent; the region
        /// only groups them in source.
        /// </summary>
        [XmlElement("rpPanelTitle")]
        public string RpPanelTitle { get; set; }

        /// <summary>
        /// The gang button texts for recording and playback are two keys, even though they appear
        /// together in this region.
        /// </summary>
        [XmlElement("recPanelGangButton")]
        public string RecPanelGangButton { get; set; }
        
        [XmlElement("recPanelAutoPlayBackText")]
        public string RecPanelAutoPlayBackText { get; set; }
        
        [XmlElement("playPanelGangButton")]
        public string PlayPanelGangButton { get; set; }
        #endregion

        #region Port control

        /// <summary>
        /// The port control texts cover the recording and playback groups and a job list button,
        /// each as a flat element.
        /// </summary>
        [XmlElement("portControlControlRecText")]
        public string PortControlControlRecText { get; set; }

        [XmlElement("portControlControlAllRecButton")]
        public string PortControlControlAllRecButton { get; set; }

        [XmlElement("portControlControlAllRecStopButton")]
        public string PortControlControlAllRecStopButton { get; set; }

        [XmlElement("portControlControlPlayText")]
        public string PortControlControlPlayText { get; set; }

        [XmlElement("portControlControlAllPlayButton")]
        public string PortControlControlAllPlayButton { get; set; }

        [XmlElement("portControlControlAllPlayStopButton")]
        public string PortControlControlAllPlayStopButton { get; set; }

        [XmlElement("portControlControlJobListButton")]
        public string PortControlControlJobListButton { get; set; }
        #endregion

        #region Port list

        /// <summary>
        /// Each port list column header is its own element. A header missing from the file leaves
        /// only that column's property null.
        /// </summary>
        [XmlElement("portListControlFavoriteHeader")]
        public string PortListControlFavoriteHeader { get; set; }
        
        [XmlElement("portListControlPortNameHeader")]
        public string PortListControlPortNameHeader { get; set; }
        
        [XmlElement("portListControlFileNameHeader")]
        public string PortListControlFileNameHeader { get; set; }
        
        [XmlElement("portListControlStatusHeader")]
        public string PortListControlStatusHeader { get; set; }
        
        [XmlElement("portListControlControlHeader")]
        public string PortListControlControlHeader { get; set; }
        
        [XmlElement("portListControlAudioLevelMeterHeader")]
        public string PortListControlAudioLevelMeterHeader { get; set; }
        
        [XmlElement("portListControlAutoTransferHeader")]
        public string PortListControlAutoTransferHeader { get; set; }
        
        /// <summary>
        /// The four transfer destination headers are separate keys with names ending in MP, MB, SP
        /// and SB. Each must appear under exactly that element name.
        /// </summary>
        [XmlElement("portListControlTransferDestMPHeader")]
        public string PortListControlTransferDestMPHeader { get; set; }
        
        [XmlElement("portListControlTransferDestMBHeader")]
        public string PortListControlTransferDestMBHeader { get; set; }
        
        [XmlElement("portListControlTransferDestSPHeader")]
        public string PortListControlTransferDestSPHeader { get; set; }

        [XmlElement("portListControlTransferDestSBHeader")]
        public string PortListControlTransferDestSBHeader { get; set; }
        
        /// <summary>
        /// The stop text for the port list is separate from the playback and recording stop texts
        /// elsewhere in the class.
        /// </summary>
        [XmlElement("portListControlStop")]
        public string PortListControlStop { get; set; }
        #endregion

        #region Media list dialog

        /// <summary>
        /// The media list dialog caption and its two buttons are independent elements with no
        /// shared fallback.
        /// </summary>
        [XmlElement("mediaListDialogCaption")]
        public string MediaListDialogCaption { get; set; }

        //Load.
        [XmlElement("mediaListDialogLoadButton")]
        public string MediaListDialogLoadButton { get; set; }

        [XmlElement("mediaListDialogCancelButton")]
        public string MediaListDialogCancelButton { get; set; }
        #endregion

        #region Destination titles and folder selection

        /// <summary>
        /// The four destination titles are separate keys, one for each of main and sub combined
        /// with primary and backup.
        /// </summary>
        [XmlElement("destinationConfirmDialogMainPrimaryTitle")]
        public string DestinationConfirmDialogMainPrimaryTitle { get; set; }

        [XmlElement("destinationConfirmDialogSubPrimaryTitle")]
        public string DestinationConfirmDialogSubPrimaryTitle { get; set; }

        [XmlElement("destinationConfirmDialogMainBackupTitle")]
        public string DestinationConfirmDialogMainBackupTitle { get; set; }

        [XmlElement("destinationConfirmDialogSubBackupTitle")]
        public string DestinationConfirmDialogSubBackupTitle { get; set; }

        /// <summary>
        /// The folder select messages for auto transfer and for server import are separate keys, so
        /// each flow can explain its own choice.
        /// </summary>
        [XmlElement("folderSelectDialogMessageByAutoTransfer")]
        public string FolderSelectDialogMessageByAutoTransfer { get; set; }

        /// <summary>
        /// Only the message is held here; the condition that shows it is handled elsewhere.
        /// </summary>
        [XmlElement("folderNotSelectedErrorMessageForCreateFolder")]
        public string FolderNotSelectedErrorMessageForCreateFolder { get; set; }

        [XmlElement("folderSelectDialogMessageByImportServer")]
        public string FolderSelectDialogMessageByImportServer { get; set; }
        #endregion

        #region Playback control
        /// <summary>
        /// Each transport control label is its own element. Adding a control takes a new property
        /// and a new element name in every resource file.
        /// </summary>
        [XmlElement("playBackControlTop")]
        public string PlayBackControlTop { get; set; }

        [XmlElement("playBackControlEnd")]
        public string PlayBackControlEnd { get; set; }

        [XmlElement("playBackControlREV")]
        public string PlayBackControlREV { get; set; }

        [XmlElement("playBackControlPlay")]
        public string PlayBackControlPlay { get; set; }

        [XmlElement("playBackControlFWD")]
        public string PlayBackControlFWD { get; set; }

        [XmlElement("playBackControlStop")]
        public string PlayBackControlStop { get; set; }
        
        [XmlElement("playBackControlLoad")]
        public string PlayBackControlLoad { get; set; }
        
        //Unload
        [XmlElement("playBackControlUnload")]
        public string PlayBackControlUnload { get; set; }

        /// <summary>
        /// The frame-step labels are two keys, for the previous and the next frame.
        /// </summary>
        [XmlElement("playBackControlPrevFrame")]
        public string PlayBackControlPrevFrame { get; set; }

        [XmlElement("playBackControlNextFrame")]
        public string PlayBackControlNextFrame { get; set; }
        #endregion

        #region Destination confirm dialog

        /// <summary>
        /// The destination confirm dialog keeps its caption, two messages, two titles and two
        /// buttons as seven separate elements.
        /// </summary>
        [XmlElement("destinationConfirmDialogCaption")]
        public string DestinationConfirmDialogCaption { get; set; }

        [XmlElement("destinationConfirmDialogMessage")]
        public string DestinationConfirmDialogMessage { get; set; }

        /// <summary>
        /// The partial transfer variant of the message is a separate key from the plain message, so
        /// either can be missing without affecting the other.
        /// </summary>
        [XmlElement("destinationConfirmDialogPartialTransferMessage")]
        public string DestinationConfirmDialogPartialTransferMessage { get; set; }

        [XmlElement("destinationConfirmDialogMainTitle")]
        public string DestinationConfirmDialogMainTitle { get; set; }

        [XmlElement("destinationConfirmDialogSubTitle")]
        public string DestinationConfirmDialogSubTitle { get; set; }
        
        [XmlElement("destinationConfirmDialogYesButton")]
        public string DestinationConfirmDialogYesButton { get; set; }
        
        [XmlElement("destinationConfirmDialogCancelButton")]
        public string DestinationConfirmDialogCancelButton { get; set; }
        #endregion

        #region Option settings

        /// <summary>
        /// The option settings pane has its own title, request title and messages, independent of
        /// the server settings pane keys.
        /// </summary>
        [XmlElement("settingPaneOptionTitle")]
        public string SettingPaneOptionTitle { get; set; }

        [XmlElement("settingPaneOptionRequestTitle")]
        public string SettingPaneOptionRequestTitle { get; set; }

        [XmlElement("settingPaneOptionMessage")]
        public string SettingPaneOptionMessage { get; set; }

        [XmlElement("settingPaneCreateOptionMessage")]
        public string SettingPaneCreateOptionMessage { get; set; }

        [XmlElement("settingPaneOptionListTitle")]
        public string SettingPaneOptionListTitle { get; set; }

        [XmlElement("settingPaneOptionListHeaderName")]
        public string SettingPaneOptionListHeaderName { get; set; }

        /// <summary>
        /// Only the label for the key column is stored here. No option key values are read by this
        /// class.
        /// </summary>
        [XmlElement("settingPaneOptionListKey")]
        public string SettingPaneOptionListKey { get; set; }
        #endregion

        #region Server settings pane

        /// <summary>
        /// These server settings pane texts are read independently of the server settings dialog
        /// keys that follow.
        /// </summary>
        [XmlElement("settingPaneTitle")]
        public string SettingPaneTitle { get; set; }

        [XmlElement("settingPaneMessage")]
        public string SettingPaneMessage { get; set; }

        [XmlElement("settingPaneServerListTitle")]
        public string SettingPaneServerListTitle { get; set; }

        [XmlElement("settingPaneServerListHeaderName")]
        public string SettingPaneServerListHeaderName { get; set; }

        [XmlElement("settingPaneServerListControlAddress")]
        public string SettingPaneServerListControlAddress { get; set; }

        [XmlElement("settingPaneServerListTransferAddress")]
        public string SettingPaneServerListTransferAddress { get; set; }

        [XmlElement("settingPanePortSettings")]
        public string SettingPanePortSettings { get; set; }

        /// <summary>
        /// The Add, Import-and-add, Edit, Delete and Create button texts are flat keys; the order
        /// of declaration only decides the element order when an instance is written back out.
        /// </summary>
        [XmlElement("settingPaneAdd")]
        public string SettingPaneAdd { get; set; }

        [XmlElement("settingPaneImportAndAdd")]
        public string SettingPaneImportAndAdd { get; set; }

        [XmlElement("settingPaneEdit")]
        public string SettingPaneEdit { get; set; }

        [XmlElement("settingPaneDelete")]
        public string SettingPaneDelete { get; set; }

        [XmlElement("settingPaneCreate")]
        public string SettingPaneCreate { get; set; }
        #endregion

        #region Server settings dialog
        
        /// <summary>
        /// The server settings dialog labels are separate elements, one per field and button.
        /// </summary>
        [XmlElement("settingServerDialogCaption")]
        public string SettingServerDialogCaption { get; set; }

        [XmlElement("settingServerDialogServerName")]
        public string SettingServerDialogServerName { get; set; }

        [XmlElement("settingServerDialogType")]
        public string SettingServerDialogType { get; set; }

        [XmlElement("settingServerDialogControlIpAddress")]
        public string SettingServerDialogControlIpAddress { get; set; }

        [XmlElement("settingServerDialogTransferIpAddress")]
        public string SettingServerDialogTransferIpAddress { get; set; }

        [XmlElement("settingServerDialogFtpUserName")]
        public string SettingServerDialogFtpUserName { get; set; }

        /// <summary>
        /// This is only the label for the password field. Like any property here, a null value is
        /// left out entirely when an instance is serialized, rather than written as an empty
        /// element.
        /// </summary>
        [XmlElement("settingServerDialogFtpPassword")]
        public string SettingServerDialogFtpPassword { get; set; }

        [XmlElement("settingServerDialogOkButton")]
        public string SettingServerDialogOkButton { get; set; }

        [XmlElement("settingServerDialogCancelButton")]
        public string SettingServerDialogCancelButton { get; set; }
        #endregion
        #region Port settings dialog
        
        /// <summary>
        /// The port settings dialog caption is read on its own; the many fields below each need
        /// their own element.
        /// </summary>
        [XmlElement("settingPortDialogCaption")]
        public string SettingPortDialogCaption { get; set; }

        /// <summary>
        /// The six numbered keys R1 to R6 are separate properties, not a list. A seventh would need
        /// a new property and a new element name.
        /// </summary>
        [XmlElement("settingPortDialogR1")]
        public string SettingPortDialogR1 { get; set; }

        [XmlElement("settingPortDialogR2")]
        public string SettingPortDialogR2 { get; set; }

        [XmlElement("settingPortDialogR3")]
        public string SettingPortDialogR3 { get; set; }

        [XmlElement("settingPortDialogR4")]
        public string SettingPortDialogR4 { get; set; }

        [XmlElement("settingPortDialogR5")]
        public string SettingPortDialogR5 { get; set; }

        [XmlElement("settingPortDialogR6")]
        public string SettingPortDialogR6 { get; set; }

        /// <summary>
        /// The texts for the two naming rule choices and their macro button are independent keys.
        /// This class holds only their labels, not the rules themselves.
        /// </summary>
        [XmlElement("settingPortDialogF55NamingRules")]
        public string SettingPortDialogF55NamingRules { get; set; }

        [XmlElement("settingPortDialogCustomNamingRules")]
        public string SettingPortDialogCustomNamingRules { get; set; }

        [XmlElement("settingPortDialogCustomNamingRuleMacroButton")]
        public string SettingPortDialogCustomNamingRuleMacroButton { get; set; }

        [XmlElement("settingPortDialogNamingRules")]
        public string SettingPortDialogNamingRules { get; set; }

        /// <summary>
        /// The auto transfer checkbox text and its media label are separate elements, either of
        /// which may be absent.
        /// </summary>
        [XmlElement("settingPortDialogAutoTransfer")]
        public string SettingPortDialogAutoTransfer { get; set; }

        [XmlElement("settingPortDialogAutoTransferMedia")]
        public string SettingPortDialogAutoTransferMedia { get; set; }

        /// <summary>
        /// The cam ID, reel number, camera position and shot number labels are each one element.
        /// Input limits for these fields are not part of this class.
        /// </summary>
        [XmlElement("settingPortDialogCamID")]
        public string SettingPortDialogCamID { get; set; }

        [XmlElement("settingPortDialogReelNo")]
        public string SettingPortDialogReelNo { get; set; }

        [XmlElement("settingPortDialogCameraPosition")]
        public string SettingPortDialogCameraPosition { get; set; }

        [XmlElement("settingPortDialogShotNo")]
        public string SettingPortDialogShotNo { get; set; }

        /// <summary>
        /// Only the tooltip text for the reel number increment is stored; the increment step is
        /// not.
        /// </summary>
        [XmlElement("settingPortDialogReelNoIncrementToolTip")]
        public string SettingPortDialogReelNoIncrementToolTip { get; set; }

        [XmlElement("settingPortDialogMedia")]
        public string SettingPortDialogMedia { get; set; }

        /// <summary>
        /// The main and sub media labels are separate from the four primary and backup media labels
        /// in the auto transfer media region.
        /// </summary>
        [XmlElement("settingPortDialogMainMedia")]
        public string SettingPortDialogMainMedia { get; set; }

        [XmlElement("settingPortDialogSubMedia")]
        public string SettingPortDialogSubMedia { get; set; }

        /// <summary>
        /// The OK, Copy and Cancel texts for this dialog are separate from the general dialog
        /// button keys at the top of the class.
        /// </summary>
        [XmlElement("settingPortDialogOkButton")]
        public string SettingPortDialogOkButton { get; set; }

        [XmlElement("settingPortDialogCopyButton")]
        public string SettingPortDialogCopyButton { get; set; }

        [XmlElement("settingPortDialogCancelButton")]
        public string SettingPortDialogCancelButton { get; set; }
        #endregion

        #region Settings errors
        /// <summary>
        /// These settings errors are message texts only. The prohibited characters, address format
        /// and duplicate checks they describe are not defined here.
        /// </summary>
        [XmlElement("settingPortDialogServerNameProhibitedCharacterErrorMessage")]
        public string SettingPortDialogServerNameProhibitedCharacterErrorMessage { get; set; }

        [XmlElement("settingPortDialogIpAddressErrorMessage")]
        public string SettingPortDialogIpAddressErrorMessage { get; set; }

        [XmlElement("settingPortDialogServerNameDuplicationError")]
        public string SettingPortDialogServerNameDuplicationError { get; set; }

        [XmlElement("settingPortDialogTransferIpAddressDuplicationError")]
        public string SettingPortDialogTransferIpAddressDuplicationError { get; set; }

        [XmlElement("settingServerDialogFtpUserNameIsNullErrorMessage")]
        public string SettingServerDialogFtpUserNameIsNullErrorMessage { get; set; }

        [XmlElement("settingServerDialogFtpUserPasswordIsNullErrorMessage")]
        public string SettingServerDialogFtpUserPasswordIsNullErrorMessage { get; set; }

        /// <summary>
        /// The length limit named in this message is not stored in this class; only the wording is.
        /// </summary>
        [XmlElement("settingServerDialogFtpUserNameMaxLengthErrorMessage")]
        public string SettingServerDialogFtpUserNameMaxLengthErrorMessage { get; set; }

        /// <summary>
        /// The auto transfer folder error dialog has a caption, an OK button and a message as three
        /// elements.
        /// </summary>
        [XmlElement("settingAutoTransferFolderErrorDialogCaption")]
        public string SettingAutoTransferFolderErrorDialogCaption { get; set; }

        [XmlElement("settingAutoTransferFolderErrorDialogOkButton")]
        public string SettingAutoTransferFolderErrorDialogOkButton { get; set; }

        [XmlElement("settingAutoTransferFolderErrorDialogMessage")]
        public string SettingAutoTransferFolderErrorDialogMessage { get; set; }

        /// <summary>
        /// The prohibited-character, reserved-word and invalid-start messages for auto transfer
        /// folders are separate keys, so each case can be explained on its own.
        /// </summary>
        [XmlElement("settingAutoTransferFolderProhibitedCharacterErrorMessage")]
        public string SettingAutoTransferFolderProhibitedCharacterErrorMessage { get; set; }

        [XmlElement("settingAutoTransferFolderCcuProhibitedCharacterErrorMessage")]
        public string SettingAutoTransferFolderCcuProhibitedCharacterErrorMessage { get; set; }

        [XmlElement("settingAutoTransferFolderReservedWordErrorMessage")]
        public string SettingAutoTransferFolderReservedWordErrorMessage { get; set; }

        [XmlElement("settingAutoTransferCcuFolderNameStartsInvalidCharErrorMessage")]
        public string SettingAutoTransferCcuFolderNameStartsInvalidCharErrorMessage { get; set; }

        /// <summary>
        /// The two auto transfer consistency messages are read independently, and either may be
        /// null if its element is missing.
        /// </summary>
        [XmlElement("settingAutoTransferOnlyBackupErrorMessage")]
        public string SettingAutoTransferOnlyBackupErrorMessage { get; set; }

        [XmlElement("settingAutoTransferPrimaryEqualityBackupErrorMessage")]
        public string SettingAutoTransferPrimaryEqualityBackupErrorMessage { get; set; }
        #endregion

        #region Auto transfer media
        /// <summary>
        /// The four media labels here are a separate set from the destination confirm titles, even
        /// though both cover main and sub with primary and backup.
        /// </summary>
        [XmlElement("settingPortDialogMainPrimaryMedia")]
        public string SettingPortDialogMainPrimaryMedia { get; set; }

        [XmlElement("settingPortDialogSubPrimaryMedia")]
        public string SettingPortDialogSubPrimaryMedia { get; set; }

        [XmlElement("settingPortDialogMainBackupMedia")]
        public string SettingPortDialogMainBackupMedia { get; set; }

        [XmlElement("settingPortDialogSubBackupMedia")]
        public string SettingPortDialogSubBackupMedia { get; set; }
        #endregion

        #region 入力支援マクロ挿入

        //マクロ
        [XmlElement("insertCustomNameRuleMacroDialogMacroDataGridMacroHeader")]
        public string InsertCustomNameRuleMacroDialogMacroDataGridMacroHeader { get; set; }

        //説明
        [XmlElement("insertCustomNameRuleMacroDialogMacroDataGridDescriptionHeader")]
        public string InsertCustomNameRuleMacroDialogMacroDataGridDescriptionHeader { get; set; }

        //挿入
        [XmlElement("insertCustomNameRuleMacroDialogInsertButton")]
        public string InsertCustomNameRuleMacroDialogInsertButton { get; set; }

        //キャンセル
        [XmlElement("insertCustomNameRuleMacroDialogCancelButton")]
        public string InsertCustomNameRuleMacroDialogCancelButton { get; set; }
        #endregion

        #region ジョブ・ポップアップ

        //ジョブ状態表示
        [XmlElement("jobListTitle")]
        public string JobListTitle { get; set; }

        //警告
        [XmlElement("warningListTitle")]
        public string WarningListTitle { get; set; }

        //ファイル名
        [XmlElement("jobListHeaderFileName")]
        public string JobListHeaderFileName { get; set; }

        //転送元
        [XmlElement("jobListHeaderSource")]
        public string JobListHeaderSource { get; set; }

        //転送先
        [XmlElement("jobListHeaderDestination")]
        public string JobListHeaderDestination { get; set; }

        //ステータス
        [XmlElement("jobListHeaderStatus")]
        public string JobListHeaderStatus { get; set; }

        //進捗
        [XmlElement("jobListHeaderProgress")]
        public string JobListHeaderProgress { get; set; }

        //速度
        [XmlElement("jobListHeaderSpeed")]
        public string JobListHeaderSpeed { get; set; }

        //残り時間
        [XmlElement("jobListHeaderRemainingTime")]
        public string JobListHeaderRemainingTime { get; set; }

        //開始指示
        [XmlElement("jobListHeaderCreateTime")]
        public string JobListHeaderCreateTime { get; set; }

        //転送開始
        [XmlElement("jobListHeaderStartTime")]
        public string JobListHeaderStartTime { get; set; }

        //転送終了
        [XmlElement("jobListHeaderEndTime")]
        public string JobListHeaderEndTime { get; set; }

        //エラー詳細
        [XmlElement("jobListHeaderErrorMessage")]
        public string JobListHeaderErrorMessage { get; set; }

        //絶対時刻表示の形式(開始指示)
        [XmlElement("jobListTimeFormatCreateTime")]
        public string JobListTimeFormatCreateTime { get; set; }

        //絶対時刻表示の形式(転送開始)
        [XmlElement("jobListTimeFormatStartTime")]
        public string JobListTimeFormatStartTime { get; set; }

        //絶対時刻表示の形式(転送終了)
        [XmlElement("jobListTimeFormatEndTime")]
        public string JobListTimeFormatEndTime { get; set; }

        //再転送
        [XmlElement("jobListItemContextMenuReTransfer")]
        public string JobListItemContextMenuReTransfer { get; set; }

        //転送キャンセル
        [XmlElement("jobListItemContextMenuTransferCancel")]
        public string JobListItemContextMenuTransferCancel { get; set; }

        //再検索
        [XmlElement("jobListItemContextMenuRefresh")]
        public string JobListItemContextMenuRefresh { get; set; }

        #endregion

        #region エラーメッセージ

        /// <summary>
        /// Each error code key is the prefix error_ followed by the code, with its own property. An
        /// error element in the file that has no matching property here is skipped and not kept
        /// anywhere.
        /// </summary>
        [XmlElement("error_MWARC00001102")]
        public string Error_MWARC00001102 { get; set; }

        [XmlElement("error_MWARC00001101")]
        public string Error_MWARC00001101 { get; set; }

        /// <summary>
        /// The property name has one digit fewer than its element. The value comes from
        /// error_MWARC00001000, so a resource file must use that element name for
        /// Error_MWARC0000100 to be set.
        /// </summary>
        [XmlElement("error_MWARC00001000")]
        public string Error_MWARC0000100 { get; set; }

        [XmlElement("error_MWARC00003001")]
        public string Error_MWARC00003001 { get; set; }

        [XmlElement("error_MWARC00003002")]
        public string Error_MWARC00003002 { get; set; }

        [XmlElement("error_MWARC00003003")]
        public string Error_MWARC00003003 { get; set; }

        [XmlElement("error_MWARC00004000")]
        public string Error_MWARC00004000 { get; set; }

        [XmlElement("error_MWARC00003000")]
        public string Error_MWARC00003000 { get; set; }

        /// <summary>
        /// These error code properties follow the same rule as the others: one property per code,
        /// matched on the full element name.
        /// </summary>
        [XmlElement("error_MWARC11041002")]
        public string Error_MWARC11041002 { get; set; }

        [XmlElement("error_MWARC11041003")]
        public string Error_MWARC11041003 { get; set; }

        [XmlElement("error_MWARC11041004")]
        public string Error_MWARC11041004 { get; set; }

        [XmlElement("error_MWARC11041005")]
        public string Error_MWARC11041005 { get; set; }

        [XmlElement("error_MWARC11041006")]
        public string Error_MWARC11041006 { get; set; }

        [XmlElement("error_MWARC11041008")]
        public string Error_MWARC11041008 { get; set; }

        [XmlElement("error_MWARC11041009")]
        public string Error_MWARC11041009 { get; set; }

        [XmlElement("error_MWARC11041010")]
        public string Error_MWARC11041010 { get; set; }

        [XmlElement("error_MWARC11041011")]
        public string Error_MWARC11041011 { get; set; }

        [XmlElement("error_MWARC11041012")]
        public string Error_MWARC11041012 { get; set; }

        [XmlElement("error_MWARC11041013")]
        public string Error_MWARC11041013 { get; set; }

        [XmlElement("error_MWARC11041014")]
        public string Error_MWARC11041014 { get; set; }

        /// <summary>
        /// Error_Default is a key of its own. Nothing in this class applies it when a specific
        /// error key is missing; a missing key is simply null.
        /// </summary>
        [XmlElement("error_Default")]
        public string Error_Default { get; set; }

        /// <summary>
        /// The apology text and the thread and exception texts after it are independent strings in
        /// the error region.
        /// </summary>
        [XmlElement("sorryForTrouble")]
        public string SorryForTrouble { get; set; }

        [XmlElement("studioRecThreadError")]
        public string StudioRecThreadError { get; set; }

        [XmlElement("exceptionCategory")]
        public string ExceptionCategory { get; set; }

        [XmlElement("studioRecError")]
        public string StudioRecError { get; set; }

        /// <summary>
        /// This is read as plain text. Any date pattern in it is not checked when the file is
        /// loaded.
        /// </summary>
        [XmlElement("broadcastNameYearMonthDay")]
        public string BroadcastNameYearMonthDay { get; set; }

        /// <summary>
        /// Each server list delete failure has its own message key, so the different failure causes
        /// can be worded separately.
        /// </summary>
        [XmlElement("serverListDeleteServerErrorMessage")]
        public string ServerListDeleteServerErrorMessage { get; set; }

        [XmlElement("serverListDeleteRecPlayErrorMessage")]
        public string ServerListDeleteRecPlayErrorMessage { get; set; }

        [XmlElement("serverListDeleteRecErrorMessage")]
        public string ServerListDeleteRecErrorMessage { get; set; }

        [XmlElement("serverListDeleteInhibitErrorMessage")]
        public string ServerListDeleteInhibitErrorMessage { get; set; }

        [XmlElement("serverListDeleteNotExistErrorMessage")]
        public string ServerListDeleteNotExistErrorMessage { get; set; }

        [XmlElement("serverListDeleteTransferErrorMessage")]
        public string ServerListDeleteTransferErrorMessage { get; set; }

        [XmlElement("serverListDeleteRetrieveErrorMessage")]
        public string ServerListDeleteRetrieveErrorMessage { get; set; }

        /// <summary>
        /// The retrieve error texts for transfer and for play are separate from the delete retrieve
        /// message above them.
        /// </summary>
        [XmlElement("serverListTransferRetrieveErrorMessage")]
        public string ServerListTransferRetrieveErrorMessage { get; set; }

        [XmlElement("serverListPlayRetrieveErrorMessage")]
        public string ServerListPlayRetrieveErrorMessage { get; set; }

        /// <summary>
        /// The partial transfer error messages for clip information, input text, missing timecode,
        /// invalid start and end timecode, and timecode retrieval are six independent keys.
        /// </summary>
        [XmlElement("partialTransferGetClipInfoErrorMessage")]
        public string PartialTransferGetClipInfoErrorMessage { get; set; }

        [XmlElement("partialTransferInputTextErrorMessage")]
        public string PartialTransferInputTextErrorMessage { get; set; }

        [XmlElement("partialTransferTCNotExistErrorMessage")]
        public string PartialTransferTCNotExistErrorMessage { get; set; }

        [XmlElement("partialTransferStartTCInvalidErrorMessage")]
        public string PartialTransferStartTCInvalidErrorMessage { get; set; }

        [XmlElement("partialTransferEndTCInvalidErrorMessage")]
        public string PartialTransferEndTCInvalidErrorMessage { get; set; }

        [XmlElement("partialTransferCouldNotGetClipTCInfoErrorMessage")]
        public string PartialTransferCouldNotGetClipTCInfoErrorMessage { get; set; }

        /// <summary>
        /// This transfer stop text is a confirmation message, although it sits in the error message
        /// region. Region placement does not affect loading.
        /// </summary>
        [XmlElement("serverListTransferStopConfirmMessage")]
        public string ServerListTransferStopConfirmMessage { get; set; }

        /// <summary>
        /// The generic delete failure and the in-use failure are separate messages for the media
        /// list.
        /// </summary>
        [XmlElement("mediaListDeleteFileErrorMessage")]
        public string MediaListDeleteFileErrorMessage { get; set; }

        [XmlElement("mediaListDeleteFileOtherUseErrorMessage")]
        public string MediaListDeleteFileOtherUseErrorMessage { get; set; }

        /// <summary>
        /// The folder creation, drive-not-found and file name validity messages are each one
        /// element with no shared fallback.
        /// </summary>
        [XmlElement("createFolderErrorMessage")]
        public string CreateFolderErrorMessage { get; set; }

        [XmlElement("driveNotFoundErrorMessage")]
        public string DriveNotFoundErrorMessage { get; set; }

        [XmlElement("serverFileInvalidCharErrorMessage")]
        public string ServerFileInvalidCharErrorMessage { get; set; }

        [XmlElement("serverFileInvalidStringStartWithErrorMessage")]
        public string ServerFileInvalidStringStartWithErrorMessage { get; set; }

        [XmlElement("serverFileInvalidStringEndWithErrorMessage")]
        public string ServerFileInvalidStringEndWithErrorMessage { get; set; }

        /// <summary>
        /// The general rename error has separate keys for renaming during recording and during
        /// transferring, so each state can get its own explanation.
        /// </summary>
        [XmlElement("serverListRenameErrorMessage")]
        public string ServerListRenameErrorMessage { get; set; }

        [XmlElement("serverListRenameErrorByRecordingMessage")]
        public string ServerListRenameErrorByRecordingMessage { get; set; }

        [XmlElement("serverListRenameErrorByTransferringMessage")]
        public string ServerListRenameErrorByTransferringMessage { get; set; }

        /// <summary>
        /// The element name is matched character for character, so any change to its spelling must
        /// be made in every resource file at the same time.
        /// </summary>
        [XmlElement("mediaListDeletSelectFolderErrorMessage")]
        public string MediaListDeletSelectFolderErrorMessage { get; set; }

        [XmlElement("mediaListRefreshFolderNotExistsErrorMessage")]
        public string MediaListRefreshFolderNotExistsErrorMessage { get; set; }

        [XmlElement("mediaListFileNotExistsErrorMessage")]
        public string MediaListFileNotExistsErrorMessage { get; set; }

        [XmlElement("mediaListFolderAccessErrorMessage")]
        public string MediaListFolderAccessErrorMessage { get; set; }

        [XmlElement("mediaListRenameErrorMessage")]
        public string MediaListRenameErrorMessage { get; set; }

        /// <summary>
        /// The load and rename failure texts for files are independent of the media list rename
        /// message above them.
        /// </summary>
        [XmlElement("fileLoadErrorMessage")]
        public string FileLoadErrorMessage { get; set; }

        [XmlElement("fileRenameErrorMessage")]
        public string FileRenameErrorMessage { get; set; }

        [XmlElement("mediaListNewFolderOrverWriteErrorMessage")]
        public string MediaListNewFolderOrverWriteErrorMessage { get; set; }

        /// <summary>
        /// The urm media list messages cover missing folders, general failure, timeout and three
        /// storage login or path cases, each as its own key.
        /// </summary>
        [XmlElement("urmMediaListRefreshFolderNotExistsErrorMessage")]
        public string UrmMediaListRefreshFolderNotExistsErrorMessage { get; set; }

        [XmlElement("urmMediaListFailedErrorMessage")]
        public string UrmMediaListFailedErrorMessage { get; set; }

        [XmlElement("urmMediaListTimeoutErrorMessage")]
        public string UrmMediaListTimeoutErrorMessage { get; set; }

        [XmlElement("urmMediaListNasLoginFailedErrorMessage")]
        public string UrmMediaListNasLoginFailedErrorMessage { get; set; }

        [XmlElement("urmMediaListNasAlisasNotExistsErrorMessage")]
        public string UrmMediaListNasAlisasNotExistsErrorMessage { get; set; }

        [XmlElement("urmMediaListNasRootDirectoryPathChangedErrorMessage")]
        public string UrmMediaListNasRootDirectoryPathChangedErrorMessage { get; set; }

        [XmlElement("directoryNotFoundErrorMessage")]
        public string DirectoryNotFoundErrorMessage { get; set; }

        /// <summary>
        /// The mount, unmount, format and new folder errors are separate keys, one per operation.
        /// </summary>
        [XmlElement("mountErrorMessage")]
        public string MountErrorMessage { get; set; }

        [XmlElement("unMountErrorMessage")]
        public string UnMountErrorMessage { get; set; }

        [XmlElement("formatErrorMessage")]
        public string FormatErrorMessage { get; set; }

        [XmlElement("newFolderErrorMessage")]
        public string NewFolderErrorMessage { get; set; }

        /// <summary>
        /// The close confirmation is split into first and second line keys, and either can be
        /// missing on its own. Joining them is left to the caller.
        /// </summary>
        [XmlElement("closeConfirmDlgFirstLineMessage")]
        public string CloseConfirmDlgFirstLineMessage { get; set; }

        [XmlElement("closeConfirmDlgSecondLineMessage")]
        public string CloseConfirmDlgSecondLineMessage { get; set; }

        /// <summary>
        /// The registration limit that this message refers to is not stored here; only the text is.
        /// </summary>
        [XmlElement("serverRegisterNumberExcessErrorMessage")]
        public string ServerRegisterNumberExcessErrorMessage { get; set; }

        [XmlElement("settingPaneDeleteConfirmMessage")]
        public string SettingPaneDeleteConfirmMessage { get; set; }

        /// <summary>
        /// The reel number, shot number and rule expression input errors for the port dialog are
        /// three separate keys.
        /// </summary>
        [XmlElement("portSettingDlgReelNoInputErrorMessage")]
        public string PortSettingDlgReelNoInputErrorMessage { get; set; }

        [XmlElement("portSettingDlgShotNoInputErrorMessage")]
        public string PortSettingDlgShotNoInputErrorMessage { get; set; }

        [XmlElement("portSettingDlgRuleExpressionInputErrorMessage")]
        public string PortSettingDlgRuleExpressionInputErrorMessage { get; set; }

        [XmlElement("settingPaneEditConnectedErrorMessage")]
        public string SettingPaneEditConnectedErrorMessage { get; set; }

        [XmlElement("settingPaneDeleteConnectedErrorMessage")]
        public string SettingPaneDeleteConnectedErrorMessage { get; set; }

        [XmlElement("settingPaneNotSelectOptionErrorMessage")]
        public string SettingPaneNotSelectOptionErrorMessage { get; set; }

        /// <summary>
        /// The retry and failure messages for connecting are two elements, so a retry prompt can be
        /// worded apart from the final error.
        /// </summary>
        [XmlElement("connectMWARetryMessage")]
        public string ConnectMWARetryMessage { get; set; }

        [XmlElement("connectMWAErrorMessage")]
        public string ConnectMWAErrorMessage { get; set; }

        [XmlElement("transferingServerDeleteErrorMessage")]
        public string TransferingServerDeleteErrorMessage { get; set; }

        [XmlElement("transferingServerEditErrorMessage")]
        public string TransferingServerEditErrorMessage { get; set; }

        /// <summary>
        /// The closing dialog texts are a message, a detail message and a force-quit message, read
        /// independently.
        /// </summary>
        [XmlElement("closingDialogMessage")]
        public string ClosingDialogMessage { get; set; }

        [XmlElement("closingDialogDetailMessage")]
        public string ClosingDialogDetailMessage { get; set; }

        [XmlElement("closingDialogForceQuitMessage")]
        public string ClosingDialogForceQuitMessage { get; set; }

        /// <summary>
        /// The three size-limit messages for auto transfer and manual transfer are separate keys,
        /// one for each case.
        /// </summary>
        [XmlElement("autoTransfer1GbErrorMessage")]
        public string AutoTransfer1GbErrorMessage { get; set; }

        [XmlElement("transferMov1GbErrorMessage")]
        public string TransferMov1GbErrorMessage { get; set; }

        [XmlElement("transferMovMxf1GbErrorMessage")]
        public string TransferMovMxf1GbErrorMessage { get; set; }

        /// <summary>
        /// Auto transfer and re-transfer disconnect errors are two keys, and the empty destination
        /// path message for re-transfer is a third.
        /// </summary>
        [XmlElement("autoTransferSettingServerDisconnectErrorMessage")]
        public string AutoTransferSettingServerDisconnectErrorMessage { get; set; }

        [XmlElement("reTransferServerDisconnectErrorMessage")]
        public string ReTransferServerDisconnectErrorMessage { get; set; }

        [XmlElement("reTransferDestPathEmptyErrorMessgae")]
        public string ReTransferDestPathEmptyErrorMessgae { get; set; }

        /// <summary>
        /// The retrieve file name checks have separate messages for invalid characters, an invalid
        /// start and an invalid length.
        /// </summary>
        [XmlElement("retrieveFileInvalidCharErrorMessage")]
        public string RetrieveFileInvalidCharErrorMessage { get; set; }

        [XmlElement("retrieveFileInvalidStringStartWithErrorMessage")]
        public string RetrieveFileInvalidStringStartWithErrorMessage { get; set; }

        [XmlElement("retrieveFileInvalidLengthErrorMessage")]
        public string RetrieveFileInvalidLengthErrorMessage { get; set; }

        [XmlElement("retrieveBPU4800ErrorMessage")]
        public string RetrieveBPU4800ErrorMessage { get; set; }

        [XmlElement("retrieveMovPWS4400ErrorMessage")]
        public string RetrieveMovPWS4400ErrorMessage { get; set; }

        [XmlElement("retrieveMovMxfPWS4400ErrorMessage")]
        public string RetrieveMovMxfPWS4400ErrorMessage { get; set; }

        /// <summary>
        /// Each warning about a missing connection, unmounted storage or low memory is its own key.
        /// External storage 1 and 2 each have their own.
        /// </summary>
        [XmlElement("serverNotConnectedWarningMessage")]
        public string ServerNotConnectedWarningMessage { get; set; }

        [XmlElement("notMountedExternalStorage1WarningMessage")]
        public string NotMountedExternalStorage1WarningMessage { get; set; }

        [XmlElement("notMountedExternalStorage2WarningMessage")]
        public string NotMountedExternalStorage2WarningMessage { get; set; }

        [XmlElement("notMountedNasStorageWarningMessage")]
        public string NotMountedNasStorageWarningMessage { get; set; }

        [XmlElement("memoryCapacityIsSmallWarningMessage")]
        public string MemoryCapacityIsSmallWarningMessage { get; set; }

        /// <summary>
        /// The import header label sits in the error region but loads like any other element; only
        /// the element name matters.
        /// </summary>
        [XmlElement("settingPaneImportHeaderName")]
        public string SettingPaneImportHeaderName { get; set; }

        /// <summary>
        /// The server import messages cover nothing selected, an address that already exists, a
        /// wrong file format and a missing file path, each as one element.
        /// </summary>
        [XmlElement("serverImportNotSelectedMessage")]
        public string ServerImportNotSelectedMessage { get; set; }

        [XmlElement("serverImportExistIpAddressMessage")]
        public string ServerImportExistIpAddressMessage { get; set; }

        [XmlElement("serverImportNotCorrectFormatMessage")]
        public string ServerImportNotCorrectFormatMessage { get; set; }

        [XmlElement("serverImportNotExistFilePathMessage")]
        public string ServerImportNotExistFilePathMessage { get; set; }

        /// <summary>
        /// The device file and read request failures are split by cause, with separate keys for
        /// access, storage capacity and file-not-found cases.
        /// </summary>
        [XmlElement("failedDeviceFileErrorMessage")]
        public string FailedDeviceFileErrorMessage { get; set; }

        [XmlElement("failedDeviceFileAccessErrorMessage")]
        public string FailedDeviceFileAccessErrorMessage { get; set; }

        [XmlElement("failedReadRequestErrorMessage")]
        public string FailedReadRequestErrorMessage { get; set; }

        [XmlElement("failedReadRequestStorageCapacityErrorMessage")]
        public string FailedReadRequestStorageCapacityErrorMessage { get; set; }

        [XmlElement("failedReadRequestNotFoundFileErrorMessage")]
        public string FailedReadRequestNotFoundFileErrorMessage { get; set; }

        [XmlElement("selectPathDialogNotServerConnectedErrorMessage")]
        public string SelectPathDialogNotServerConnectedErrorMessage { get; set; }

        /// <summary>
        /// The local storage capacity texts have a warning key and an error key, so the two
        /// severities can be worded differently.
        /// </summary>
        [XmlElement("localStorageCapacityIsSmallWarningMessage")]
        public string LocalStorageCapacityIsSmallWarningMessage { get; set; }

        [XmlElement("localStorageCapacityIsSmallErrorMessage")]
        public string LocalStorageCapacityIsSmallErrorMessage { get; set; }

        /// <summary>
        /// The media folder name messages are kept apart from the file name messages below, so
        /// folder and file checks can report different text.
        /// </summary>
        [XmlElement("mediaFolderNameHasInvalidCharMessage")]
        public string MediaFolderNameHasInvalidCharMessage { get; set; }

        [XmlElement("mediaFolderNameIsReservedwordMessage")]
        public string MediaFolderNameIsReservedwordMessage { get; set; }

        [XmlElement("mediaFolderNameIsInvalidStringMessage")]
        public string MediaFolderNameIsInvalidStringMessage { get; set; }

        [XmlElement("mediaFileNameHasInvalidCharMessage")]
        public string MediaFileNameHasInvalidCharMessage { get; set; }

        [XmlElement("urmMediaFileNameHasInvalidCharMessage")]
        public string UrmMediaFileNameHasInvalidCharMessage { get; set; }

        [XmlElement("urmMediaFileNameStartsInvalidCharMessage")]
        public string UrmMediaFileNameStartsInvalidCharMessage { get; set; }

        /// <summary>
        /// As for every key in the class, an absent element leaves this property null. When an
        /// instance is written back out, that null means the element is left out rather than
        /// written empty.
        /// </summary>
        [XmlElement("mediaFileNameIsReservedwordMessage")]
        public string MediaFileNameIsReservedwordMessage { get; set; }
        #endregion
    }
}
