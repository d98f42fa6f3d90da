/*
 * Exposes the program's localized captions, tooltips, paths, format patterns and error texts as
 * read-only string properties of one shared object. Each getter asks the XmlResourceManager
 * singleton for its current resource info object and returns the member of the same or a closely
 * matching name. Because of this, the class stores no text of its own, and every read goes back to
 * the manager. The only instance is built by a static field initializer behind the private
 * constructor and is handed out by GetXmlResources. GetElementValue gives the same lookup through
 * a name string instead of a compiled property.
 */
using System.Windows;


namespace LangResource
{
	/// <summary>
	/// リソース情報クラスです。
	/// </summary>
	public class XmlResources
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		private XmlResources()
		{
		}

		/// <summary>
		/// リソースファイルからアプリケーションズ名のプロパティの値を取得して返します。
		/// </summary>
		public string ApplicationTitle
		{
			// No property in this class has a setter, so the text can change only through the data
			// the manager holds, never by assigning through this object.
			get
			{
				// Resolves the manager singleton and then its info object on every read instead of
				// caching the string. A read therefore returns whatever the info object handed
				// back at that moment contains.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ApplicationTitle;
			}
		}

		/// <summary>
		/// リソースファイルからダイアログボタン（中止）のプロパティの値を取得して返します。
		/// </summary>
		public string DialogCANCEL
		{
			get
			{
				// This is the generic cancel caption. The delete confirmations and other dialogs
				// further down read their own cancel members, so editing this value leaves their
				// buttons unchanged.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DialogCANCEL;
			}
		}

		/// <summary>
		/// リソースファイルからダイアログボタン（OK）のプロパティの値を取得して返します。
		/// </summary>
		public string DialogOK
		{
			get
			{
				// Returned exactly as the info object holds it. This layer adds no trimming,
				// default text or null check, so whatever is stored, null included, reaches the
				// caller as is.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DialogOK;
			}
		}

		/// <summary>
		/// リソースファイルからダイアログボタン（はい）のプロパティの値を取得して返します。
		/// </summary>
		public string DialogYES
		{
			get
			{
				// The Yes and No captions come from two separate members, so a yes/no dialog makes
				// two independent lookups through the manager, one per button.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DialogYES;
			}
		}

		/// <summary>
		/// リソースファイルからダイアログボタン（いいえ）のプロパティの値を取得して返します。
		/// </summary>
		public string DialogNO
		{
			get
			{
				// Follows the same chain as DialogYES. Because the keys are distinct, the resource
				// data can word either button independently.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DialogNO;
			}
		}

		/// <summary>
		/// リソースファイルから参照ボタンツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string BrowseTooltip
		{
			get
			{
				// The property and the info member share one name. Adding a new string means
				// adding the member to the info type and writing a getter shaped like this one.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().BrowseTooltip;
			}
		}

		/// <summary>
		/// リソースファイルから認証失敗ダイアログタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string AuthenticationDialogTitle
		{
			get
			{
				// Returns the title text only. The matching message is a separate member, and
				// nothing here joins the two.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AuthenticationDialogTitle;
			}
		}

		/// <summary>
		/// リソースファイルから認証失敗ダイアログメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string AuthenticationDialogMessage
		{
			get
			{
				// Read independently of the title above, so a caller that builds the
				// authentication failure dialog fetches both values and places them itself.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AuthenticationDialogMessage;
			}
		}

		/// <summary>
		/// リソースファイルから再生ポートの接頭辞のプロパティの値を取得して返します。
		/// </summary>
		public string PlayPortPrefix
		{
			get
			{
				// Only a prefix comes back. Any port number or name that follows it must be
				// appended by the caller, because this getter concatenates nothing.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayPortPrefix;
			}
		}

		/// <summary>
		/// リソースファイルから記録ポートの接頭辞のプロパティの値を取得して返します。
		/// </summary>
		public string RecordingPortPrefix
		{
			get
			{
				// Recording-side counterpart of PlayPortPrefix. The two are separate members, so
				// play ports and recording ports can carry different prefixes.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecordingPortPrefix;
			}
		}

		/// <summary>
		/// リソースファイルからリモートポート表示のプロパティの値を取得して返します。
		/// </summary>
		public string RpPortDisplay
		{
			get
			{
				// Passed through unchanged. If the stored text is a template, filling it in is
				// left to the caller.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RpPortDisplay;
			}
		}

		/// <summary>
		/// リソースファイルから強制終了ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string ForceQuitButton
		{
			get
			{
				// This button caption is a different member from ClosingDialogForceQuitMessage
				// near the end of the class, so the button and that message can be worded
				// differently.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ForceQuitButton;
			}
		}

		/// <summary>
		/// リソースファイルからメニューペイン(単一ポートモード)のプロパティの値を取得して返します。
		/// </summary>
		public string GlobalMenuPaneSingle
		{
			get
			{
				// First of the menu-pane labels. Single-port mode and port-list mode read
				// different members, so each mode can show its own text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().GlobalMenuPaneSingle;
			}
		}

		/// <summary>
		/// リソースファイルからメニューペイン(ポートリスト表示モード)のプロパティの値を取得して返します。
		/// </summary>
		public string GlobalMenuPaneMulti
		{
			get
			{
				// Port-list mode label, kept apart from the single-port label above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().GlobalMenuPaneMulti;
			}
		}

		/// <summary>
		/// リソースファイルからメニューペイン(設定メニュー)のプロパティの値を取得して返します。
		/// </summary>
		public string GlobalMenuPaneSettings
		{
			get
			{
				// Settings menu label. It is fetched the same way as the other pane labels, with
				// no shared cache between them.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().GlobalMenuPaneSettings;
			}
		}

		/// <summary>
		/// リソースファイルからメニューペイン(ヘルプメニュー)のプロパティの値を取得して返します。
		/// </summary>
		public string GlobalMenuPaneHelp
		{
			get
			{
				// Top-level help label. The two help submenu entries below are separate members
				// and are not derived from this one.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().GlobalMenuPaneHelp;
			}
		}

		/// <summary>
		/// リソースファイルからメニューペイン(終了メニュー)のプロパティの値を取得して返します。
		/// </summary>
		public string GlobalMenuPaneExit
		{
			get
			{
				// Exit label, read fresh on every access like the rest of the menu texts.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().GlobalMenuPaneExit;
			}
		}

		/// <summary>
		/// リソースファイルからメニューペイン(ヘルプサブメニュー「ヘルプ」)のプロパティの値を取得して返します。
		/// </summary>
		public string GlobalMenuPaneHelpSubMenuHelp

		{
			get
			{
				// Submenu entry text. It has no link to HelpPath, which holds a location string
				// rather than a label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().GlobalMenuPaneHelpSubMenuHelp;
			}
		}

		/// <summary>
		/// リソースファイルからメニューペイン(ヘルプサブメニュー「バージョン情報」)のプロパティの値を取得して返します。
		/// </summary>
		public string GlobalMenuPaneHelpSubMenuAbout
		{
			get
			{
				// About-entry label. The About dialog's caption and buttons are read from their
				// own members just below.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().GlobalMenuPaneHelpSubMenuAbout;
			}
		}

		/// <summary>
		/// リソースファイルから[バージョン情報]ダイアログキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string AboutDlgCaption
		{
			get
			{
				// Caption of the About dialog itself, independent of the menu entry that opens it.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AboutDlgCaption;
			}
		}

		/// <summary>
		/// リソースファイルから[バージョン情報]ダイアログライセンス情報ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string AboutDlgLicenceInfoButton
		{
			get
			{
				// The member is spelled Licence in both places, so any new reference must use that
				// same spelling to compile.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AboutDlgLicenceInfoButton;
			}
		}

		/// <summary>
		/// リソースファイルから[バージョン情報]ダイアログの閉じるボタンのプロパティの値を取得して返します。
		/// </summary>
		public string AboutDlgCloseButton
		{
			get
			{
				// Close button text for the About dialog, separate from the generic DialogOK and
				// DialogCANCEL captions.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AboutDlgCloseButton;
			}
		}

		/// <summary>
		/// リソースファイルからヘルプパスのプロパティの値を取得して返します。
		/// </summary>
		public string HelpPath
		{
			get
			{
				// A location string rather than display text. It is returned verbatim, with no
				// existence check, no joining to a base folder and no normalization in this class.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().HelpPath;
			}
		}

		/// <summary>
		/// リソースファイルからEULAパスのプロパティの値を取得して返します。
		/// </summary>
		public string EulaPath
		{
			get
			{
				// Like HelpPath, this is a raw path from the resource data. Resolving or opening
				// it is left entirely to the caller.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().EulaPath;
			}
		}


		/// <summary>
		/// リソースファイルからサーバ種別のプロパティの値を取得して返します。
		/// </summary>
		public string ServerTreeServerType
		{
			get
			{
				// Label for the server-type field of the server tree, one of a run of tree labels
				// that are each read as a single member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerTreeServerType;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー空き容量のプロパティの値を取得して返します。
		/// </summary>
		public string ServerTreeServerFreeSpace
		{
			get
			{
				// Only the label is returned. The free-space figure shown beside it is not
				// produced or formatted by this class.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerTreeServerFreeSpace;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ウィンドウの接続コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string ServerTreeConnectContextMenu
		{
			get
			{
				// Connect entry text. The disconnect counterpart is a separate member, so the two
				// states can be worded independently.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerTreeConnectContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ウィンドウの切断コンテキストメニュー(全ポートで接続中)のプロパティの値を取得して返します。
		/// </summary>
		public string ServerTreeDisconnectContextMenu
		{
			get
			{
				// Disconnect entry, read independently of the connect entry above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerTreeDisconnectContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ウィンドウのマウントコンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaTreeMountContextMenu
		{
			get
			{
				// Mount, unmount and format for the URM media tree are three separate members, and
				// each getter fetches only its own.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaTreeMountContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ウィンドウのアンマウントコンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaTreeUnmountContextMenu
		{
			get
			{
				// Unmount entry. Changing its text in the resource data does not touch the mount
				// entry.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaTreeUnmountContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ウィンドウの初期化コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaTreeFormatContextMenu
		{
			get
			{
				// Format entry. The confirmation shown for this action reads its own message,
				// buttons and caption further down.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaTreeFormatContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ヘッダ「ファイル名」のプロパティの値を取得して返します。
		/// </summary>
		public string ServerListHeaderName
		{
			get
			{
				// First of six server-list column headers, each a distinct member. This class
				// holds no column order, so reordering columns in the view needs no change here.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListHeaderName;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ヘッダ「更新日時」のプロパティの値を取得して返します。
		/// </summary>
		public string ServerListHeaderDateModified
		{
			get
			{
				// Date column header. Formatting the dates in the cells is not done by this class.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListHeaderDateModified;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ヘッダ「種類」のプロパティの値を取得して返します。
		/// </summary>
		public string ServerListHeaderType
		{
			get
			{
				// Type column header, fetched like the others with one member per column.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListHeaderType;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ヘッダ「サイズ」のプロパティの値を取得して返します。
		/// </summary>
		public string ServerListHeaderSize
		{
			get
			{
				// Size column header. The size values beneath it are not formatted here.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListHeaderSize;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ヘッダ「状態」のプロパティの値を取得して返します。
		/// </summary>
		public string ServerListHeaderStatus
		{
			get
			{
				// Plain status header, distinct from the transfer status column that follows.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListHeaderStatus;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧ヘッダ「転送状態」のプロパティの値を取得して返します。
		/// </summary>
		public string ServerListHeaderTransferStatus
		{
			get
			{
				// Transfer status header, kept apart from the plain status column so that each can
				// carry its own text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListHeaderTransferStatus;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧のタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListTitle
		{
			get
			{
				// Title of the server list. MediaListTitle and UrmMediaListTitle, read later, are
				// separate members.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListTitle;
			}
		}


		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの削除確認ダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteConfirmDlgCaption
		{
			get
			{
				// Caption of the server-list delete confirmation. The media list has a parallel
				// set of members further down, and the two sets share no values.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteConfirmDlgCaption;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの削除確認ダイアログのメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteConfirmDlgMessage
		{
			get
			{
				// Message of the same confirmation. If it contains placeholders, substituting
				// names is up to the caller, since nothing is formatted here.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteConfirmDlgMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの削除確認ダイアログはいボタンのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteConfirmDlgYES
		{
			get
			{
				// This Yes caption is its own member rather than DialogYES, so the delete
				// confirmation can label its button differently from generic dialogs.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteConfirmDlgYES;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの削除確認ダイアログいいえボタンのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteConfirmDlgNO
		{
			get
			{
				// No caption for the delete confirmation, likewise separate from DialogNO.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteConfirmDlgNO;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの削除確認ダイアログスキップボタンのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteConfirmDlgSKIP
		{
			get
			{
				// Skip caption. This confirmation exposes four button texts (yes, no, skip,
				// cancel), each through its own property.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteConfirmDlgSKIP;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの削除確認ダイアログ中止ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteConfirmDlgCANCEL
		{
			get
			{
				// Cancel caption, the last of the four. It is distinct from DialogCANCEL and from
				// the media list's own cancel member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteConfirmDlgCANCEL;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの削除インジケーターダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteIndicatorDlgCaption
		{
			get
			{
				// Caption of the indicator shown while deleting. It is a different member from the
				// confirmation caption above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteIndicatorDlgCaption;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの削除インジケーターダイアログのメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteIndicatorDlgMessage
		{
			get
			{
				// Indicator message, paired with the caption above but read separately.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteIndicatorDlgMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウインドウの削除ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteToolTip
		{
			get
			{
				// Toolbar tooltip for delete. ServerListDeleteContextMenu is a different member,
				// so the button and the menu can use different wording.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteToolTip;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウインドウの名称変更ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListRenameToolTip
		{
			get
			{
				// Rename tooltip, separate from ServerListRenameContextMenu.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListRenameToolTip;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの転送ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string TransmitToolTip
		{
			get
			{
				// The member name has no ServerList prefix, so trace its use by searching for
				// TransmitToolTip.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().TransmitToolTip;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの読み出しボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string RetrieveToolTip
		{
			get
			{
				// Retrieve tooltip, read the same way as the transfer tooltip above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RetrieveToolTip;
			}
		}

		/// <summary>
		/// リソースファイルから素材リスト一覧ヘッダ「ファイル名」のプロパティの値を取得して返します。
		/// </summary>
		public string MediaListHeaderName
		{
			get
			{
				// The media list repeats the first four server-list columns under its own member
				// names, so the two lists can be labelled independently.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListHeaderName;
			}
		}

		/// <summary>
		/// リソースファイルから素材リスト一覧ヘッダ「更新日時」のプロパティの値を取得して返します。
		/// </summary>
		public string MediaListHeaderDateModified
		{
			get
			{
				// Date header for the media list, independent of ServerListHeaderDateModified.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListHeaderDateModified;
			}
		}

		/// <summary>
		/// リソースファイルから素材リスト一覧ヘッダ「種類」のプロパティの値を取得して返します。
		/// </summary>
		public string MediaListHeaderType
		{
			get
			{
				// Type header for the media list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListHeaderType;
			}
		}

		/// <summary>
		/// リソースファイルから素材リスト一覧ヘッダ「サイズ」のプロパティの値を取得して返します。
		/// </summary>
		public string MediaListHeaderSize
		{
			get
			{
				// Size header. This class exposes only these four media-list headers, with no
				// status or transfer status columns.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListHeaderSize;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧の削除コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteContextMenu
		{
			get
			{
				// Server-list context-menu delete entry.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧の部分転送コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListPartialTransferContextMenu
		{
			get
			{
				// Partial transfer entry. The partial transfer dialog's title and caption are
				// separate members read later.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListPartialTransferContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧の名称変更コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListRenameContextMenu
		{
			get
			{
				// Rename entry of the server-list context menu.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListRenameContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧の再生コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListPlayContextMenu
		{
			get
			{
				// Play entry. Nothing here checks whether playback is possible; it only supplies
				// the label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListPlayContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧用すべて選択コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListAllSelectContextMenu
		{
			get
			{
				// Select-all entry, with a separate media-list counterpart further down.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListAllSelectContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧の最新に更新コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListRefreshContextMenu
		{
			get
			{
				// Refresh entry, mirrored by MediaListRefreshContextMenu for the media list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListRefreshContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルから「サーバー一覧詳細ウィンドウの転送中止コンテキストメニュー」のプロパティの値を取得して返します。
		/// </summary>
		public string ServerListTransferStopContextMenu
		{
			get
			{
				// Transfer-stop entry. The text shown to confirm the stop is
				// ServerListTransferStopConfirmMessage, read near the end of the class.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListTransferStopContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧のタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListTitle
		{
			get
			{
				// Media list title. The URM media list has its own title just below.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListTitle;
			}
		}

		/// <summary>
		/// リソースファイルからURMメディアファイル一覧のタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaListTitle
		{
			get
			{
				// URM variant of the list title, kept as a separate member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaListTitle;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除確認ダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteConfirmDlgCaption
		{
			get
			{
				// Media-list delete confirmation caption. It parallels the server-list one but is
				// backed by its own member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteConfirmDlgCaption;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除確認ダイアログのメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteConfirmDlgMessage
		{
			get
			{
				// Message for that confirmation, returned unformatted.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteConfirmDlgMessage;
			}
		}


		/// <summary>
		/// リソースファイルからURMメディアツリーの初期化確認ダイアログのメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaTreeFormatConfirmDlgMessage
		{
			get
			{
				// Message of the URM format confirmation. Its yes, no and caption texts are three
				// more members read further down, not next to this one.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaTreeFormatConfirmDlgMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウインドウの削除ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteToolTip
		{
			get
			{
				// Delete tooltip for the media list, separate from ServerListDeleteToolTip.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteToolTip;
			}
		}

		/// <summary>
		/// リソースファイルからフォルダ作成ダイアログのタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string FolderCreateDialogTitle
		{
			get
			{
				// Title of the folder-creation dialog. The subtitle is read separately just below.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FolderCreateDialogTitle;
			}
		}

		/// <summary>
		/// リソースファイルからフォルダ作成ダイアログのサブタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string FolderCreateDialogSubTitle
		{
			get
			{
				// Subtitle for the same dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FolderCreateDialogSubTitle;
			}
		}

		/// <summary>
		/// リソースファイルからURMフォルダ作成エラーメッセージ(非推奨の文字)のプロパティの値を取得して返します。
		/// </summary>
		public string UrmCreateFolderStartCharError
		{
			get
			{
				// Wording for a URM folder name that starts with a disallowed character. The check
				// itself is not here; this getter only supplies the text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmCreateFolderStartCharError;
			}
		}

		/// <summary>
		/// リソースファイルからURMフォルダ名の命名規則エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmFolderNameError
		{
			get
			{
				// URM folder naming-rule error, a different member from the start-character error
				// above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmFolderNameError;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除確認ダイアログはいボタンのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteConfirmDlgYES
		{
			get
			{
				// Yes caption of the media-list delete confirmation, separate from
				// ServerListDeleteConfirmDlgYES.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteConfirmDlgYES;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除確認ダイアログいいえボタンのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteConfirmDlgNO
		{
			get
			{
				// No caption of the same confirmation.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteConfirmDlgNO;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除確認ダイアログスキップボタンのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteConfirmDlgSKIP
		{
			get
			{
				// Skip caption. Like the server list, this confirmation exposes four button texts.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteConfirmDlgSKIP;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除確認ダイアログ中止ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteConfirmDlgCANCEL
		{
			get
			{
				// Cancel caption, the last of the four.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteConfirmDlgCANCEL;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除インジケーターダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteIndicatorDlgCaption
		{
			get
			{
				// Caption of the media-list delete indicator.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteIndicatorDlgCaption;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除インジケーターダイアログのメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteIndicatorDlgMessage
		{
			get
			{
				// Message of the media-list delete indicator, read independently of its caption.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteIndicatorDlgMessage;
			}
		}

		/// <summary>
		/// リソースファイルからURMメディアツリーの初期化確認ダイアログはいボタンのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaTreeFormatConfirmDlgYES
		{
			get
			{
				// Yes caption of the URM format confirmation. The message was read earlier, and
				// the caption follows after the No caption.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaTreeFormatConfirmDlgYES;
			}
		}

		/// <summary>
		/// リソースファイルからURMメディアツリーの初期化確認ダイアログいいえボタンのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaTreeFormatConfirmDlgNO
		{
			get
			{
				// No caption for the URM format confirmation.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaTreeFormatConfirmDlgNO;
			}
		}

		/// <summary>
		/// リソースファイルからURMメディアツリーの初期化確認ダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaTreeFormatConfirmDlgCaption
		{
			get
			{
				// Caption of the URM format confirmation. It completes the set of message, yes, no
				// and caption.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaTreeFormatConfirmDlgCaption;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの削除コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteContextMenu
		{
			get
			{
				// Media-list delete entry, separate from MediaListDeleteToolTip.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧詳細ウィンドウの名称変更コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListRenameContextMenu
		{
			get
			{
				// Media-list rename entry.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListRenameContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧用すべて選択コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListAllSelectContextMenu
		{
			get
			{
				// Media-list select-all entry.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListAllSelectContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル一覧用最新に更新コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListRefreshContextMenu
		{
			get
			{
				// Media-list refresh entry.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListRefreshContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルから名称変更ダイアログのプロパティの値を取得して返します。
		/// </summary>
		public string RenameDialogTitle
		{
			get
			{
				// Rename dialog title. The caption is a separate member, RenameDialogCaption, read
				// a few properties below.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RenameDialogTitle;
			}
		}

		/// <summary>
		/// リソースファイルから部分転送ダイアログのプロパティの値を取得して返します。
		/// </summary>
		public string PartialTransferDialogTitle
		{
			get
			{
				// Partial transfer dialog title, paired with PartialTransferDialogCaption below.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PartialTransferDialogTitle;
			}
		}


		/// <summary>
		/// リソースファイルからフォルダ作成ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListNewFolderToolTip
		{
			get
			{
				// New-folder tooltip for the media list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListNewFolderToolTip;
			}
		}

		/// <summary>
		/// リソースファイルからフォルダ作成コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListNewFolderContextMenu
		{
			get
			{
				// New-folder context-menu entry, separate from the tooltip above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListNewFolderContextMenu;
			}
		}

		/// <summary>
		/// リソースファイルから名称変更ダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string RenameDialogCaption
		{
			get
			{
				// Caption that completes the rename dialog texts.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RenameDialogCaption;
			}
		}

		/// <summary>
		/// リソースファイルから部分転送ダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string PartialTransferDialogCaption
		{
			get
			{
				// Caption that completes the partial transfer dialog texts.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PartialTransferDialogCaption;
			}
		}

		/// <summary>
		/// リソースファイルから名称変更ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListRenameToolTip
		{
			get
			{
				// Rename tooltip for the media list, separate from the server-list one.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListRenameToolTip;
			}
		}

		/// <summary>
		/// リソースファイルから転送送信開始ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string JobListButton
		{
			get
			{
				// Job list button caption. Its tooltip is the next member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListButton;
			}
		}

		/// <summary>
		/// リソースファイルから転送送信開始ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string JobListButtonToolTip
		{
			get
			{
				// Tooltip for the job list button.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListButtonToolTip;
			}
		}

		/// <summary>
		/// リソースファイルから警告表示ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string WarningListButtonToolTip
		{
			get
			{
				// Warning list tooltip. The warning list title is WarningListTitle, read with the
				// job list texts.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().WarningListButtonToolTip;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルのタイトルのプロパティを取得して返します。
		/// </summary>
		public string RecPanelTitle
		{
			get
			{
				// Recording panel title, the first of the RecPanel group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelTitle;
			}
		}

		/// <summary>
		/// リソースファイルから記録ロック表示のプロパティの値を取得して返します。
		/// </summary>
		public string RecPanelLockText
		{
			get
			{
				// Lock indicator text on the recording panel.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelLockText;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルの全て記録ボタンの値を取得して返します。
		/// </summary>
		public string RecPanelAllRecButton
		{
			get
			{
				// All-record caption. Its tooltip is a separate member, so the caption and the
				// hover text can differ.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelAllRecButton;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルの全て記録ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string RecPanelAllRecButtonToolTip
		{
			get
			{
				// Tooltip for the all-record button.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelAllRecButtonToolTip;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルの選択記録ボタンの値を取得して返します。
		/// </summary>
		public string RecPanelSelectRecButton
		{
			get
			{
				// Select-record caption.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelSelectRecButton;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルの選択記録ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string RecPanelSelectRecButtonToolTip
		{
			get
			{
				// Tooltip for select-record.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelSelectRecButtonToolTip;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルの全て停止ボタンの値を取得して返します。
		/// </summary>
		public string RecPanelAllStopButton
		{
			get
			{
				// All-stop caption on the recording panel.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelAllStopButton;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルの全て停止ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string RecPanelAllStopButtonToolTip
		{
			get
			{
				// Tooltip for all-stop.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelAllStopButtonToolTip;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルの自動再生のプロパティの値を取得して返します。
		/// </summary>
		public string RecPanelAutoPlayBackText
		{
			get
			{
				// Auto playback text on the recording panel. AutoPlaybackText, read later, is a
				// different member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelAutoPlayBackText;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログのメインプライマリタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string DestinationConfirmDialogMainPrimaryTitle
		{
			get
			{
				// First of four destination titles: main and sub, each in a primary and a backup
				// form, for four members in all.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogMainPrimaryTitle;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログのサブプライマリタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string DestinationConfirmDialogSubPrimaryTitle
		{
			get
			{
				// Sub primary title.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogSubPrimaryTitle;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログのメインバックアップタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string DestinationConfirmDialogMainBackupTitle
		{
			get
			{
				// Main backup title.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogMainBackupTitle;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログのサブバックアップタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string DestinationConfirmDialogSubBackupTitle
		{
			get
			{
				// Sub backup title, the last of the four combinations.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogSubBackupTitle;
			}
		}

		/// <summary>
		/// リソースファイルからフォルダ選択ダイアログメッセージ(自動転送時)のプロパティの値を取得して返します。
		/// </summary>
		public string FolderSelectDialogMessageByAutoTransfer
		{
			get
			{
				// Folder prompt for auto transfer. The server-import prompt is a separate member
				// two properties below.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FolderSelectDialogMessageByAutoTransfer;
			}
		}

		/// <summary>
		/// リソースファイルからフォルダ未選択エラーメッセージ(フォルダ作成ダイアログ時)のプロパティの値を取得して返します。
		/// </summary>
		public string FolderNotSelectedErrorMessageForCreateFolder
		{
			get
			{
				// Error text used when no folder is selected in the create-folder flow.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FolderNotSelectedErrorMessageForCreateFolder;
			}
		}

		/// <summary>
		/// リソースファイルからフォルダ選択ダイアログメッセージ(サーバ登録ウィザード時)のプロパティの値を取得して返します。
		/// </summary>
		public string FolderSelectDialogMessageByImportServer
		{
			get
			{
				// Folder prompt for the server import wizard.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FolderSelectDialogMessageByImportServer;
			}
		}

		/// <summary>
		/// リソースファイルから記録開始マウスオーバー表示のプロパティの値を取得して返します。
		/// </summary>
		public string RecordingStart
		{
			get
			{
				// Hover text for starting recording.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecordingStart;
			}
		}

		/// <summary>
		/// リソースファイルから記録停止マウスオーバー表示のプロパティの値を取得して返します。
		/// </summary>
		public string RecordingStop
		{
			get
			{
				// Hover text for stopping recording, separate from the start text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecordingStop;
			}
		}

		/// <summary>
		/// リソースファイルから自動転送表示のプロパティの値を取得して返します。
		/// </summary>
		public string AutoTransferText
		{
			get
			{
				// Auto transfer label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AutoTransferText;
			}
		}

		/// <summary>
		/// リソースファイルから再生ポート自動再生表示のプロパティの値を取得して返します。
		/// </summary>
		public string AutoPlaybackText
		{
			get
			{
				// Auto playback label for the playback port.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AutoPlaybackText;
			}
		}

		/// <summary>
		/// リソースファイルから転送ツールチップ設定のプロパティの値を取得して返します。
		/// </summary>
		public string TransferToolTipContent
		{
			get
			{
				// Transfer tooltip content, returned as stored.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().TransferToolTipContent;
			}
		}

		/// <summary>
		/// リソースファイルから残時間表示のプロパティの値を取得して返します。
		/// </summary>
		public string RemainingTimeText
		{
			get
			{
				// Label for remaining time. The two format patterns below are separate members.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RemainingTimeText;
			}
		}

		/// <summary>
		/// リソースファイルから残時間フォーマットのプロパティの値を取得して返します。
		/// </summary>
		public string RemainingTimeFormat
		{
			get
			{
				// A format pattern rather than finished text. The caller supplies the time values,
				// since nothing in this class formats them.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RemainingTimeFormat;
			}
		}

		/// <summary>
		/// リソースファイルから残時間フォーマットのプロパティの値を取得して返します。
		/// </summary>
		public string RemainingSecondTimeFormat
		{
			get
			{
				// Second remaining-time pattern, kept apart from the one above. Choosing which one
				// applies is up to the caller.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RemainingSecondTimeFormat;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルFTC表示のプロパティの値を取得して返します。
		/// </summary>
		public string RecPanelTimecodeTypeFTC
		{
			get
			{
				// FTC label. FTC and LTC come from two members, so the caller takes the label that
				// matches the timecode in use.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelTimecodeTypeFTC;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルLTC表示のプロパティの値を取得して返します。
		/// </summary>
		public string RecPanelTimecodeTypeLTC
		{
			get
			{
				// LTC label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelTimecodeTypeLTC;
			}
		}

		/// <summary>
		/// リソースファイルから記録パネルの全てGANG記録ボタン表示のプロパティの値を取得して返します。
		/// </summary>
		public string RecPanelGangButton
		{
			get
			{
				// Gang caption for the recording panel.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RecPanelGangButton;
			}
		}

		/// <summary>
		/// リソースファイルから再生パネルの全てGANG記録ボタン表示のプロパティの値を取得して返します。
		/// </summary>
		public string PlayPanelGangButton
		{
			get
			{
				// Gang caption for the playback panel, a separate member from the recording one.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayPanelGangButton;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルのタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string PlaybackPanelTitle
		{
			get
			{
				// Playback panel title.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlaybackPanelTitle;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルの先頭ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlTop
		{
			get
			{
				// Top button tooltip, the first of the playback control texts, each of which is
				// its own member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlTop;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルの末尾のボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlEnd
		{
			get
			{
				// End button tooltip.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlEnd;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルの巻き戻しボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlREV
		{
			get
			{
				// Rewind tooltip.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlREV;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルの再生ボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlPlay
		{
			get
			{
				// Play tooltip.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlPlay;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルの早送りボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlFWD
		{
			get
			{
				// Fast-forward tooltip.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlFWD;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルのストップボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlStop
		{
			get
			{
				// Stop tooltip for the playback controls, separate from PortListControlStop.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlStop;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルのロードボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlLoad
		{
			get
			{
				// Load tooltip. MediaListDialogLoadButton is a different member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlLoad;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルのアンロードボタンのツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlUnload
		{
			get
			{
				// Unload tooltip.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlUnload;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルの前フレームボタンのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlPrevFrame
		{
			get
			{
				// Previous-frame text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlPrevFrame;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルの次フレームボタンのプロパティの値を取得して返します。
		/// </summary>
		public string PlayBackControlNextFrame
		{
			get
			{
				// Next-frame text, the last of the playback control group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlayBackControlNextFrame;
			}
		}

		/// <summary>
		/// リソースファイルから記録の文言のプロパティの値を取得して返します。
		/// </summary>
		public string PortControlControlRecText
		{
			get
			{
				// Recording wording for the port control.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortControlControlRecText;
			}
		}

		/// <summary>
		/// リソースファイルから全記録ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string PortControlControlAllRecButton
		{
			get
			{
				// All-record caption of the port control, separate from RecPanelAllRecButton.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortControlControlAllRecButton;
			}
		}

		/// <summary>
		/// リソースファイルから全記録停止ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string PortControlControlAllRecStopButton
		{
			get
			{
				// All-record-stop caption of the port control.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortControlControlAllRecStopButton;
			}
		}

		/// <summary>
		/// リソースファイルから再生の文言のプロパティの値を取得して返します。
		/// </summary>
		public string PortControlControlPlayText
		{
			get
			{
				// Playback wording for the port control.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortControlControlPlayText;
			}
		}

		/// <summary>
		/// リソースファイルから全再生ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string PortControlControlAllPlayButton
		{
			get
			{
				// All-play caption of the port control.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortControlControlAllPlayButton;
			}
		}

		/// <summary>
		/// リソースファイルから全再生停止ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string PortControlControlAllPlayStopButton
		{
			get
			{
				// All-play-stop caption of the port control.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortControlControlAllPlayStopButton;
			}
		}

		/// <summary>
		/// リソースファイルから転送ジョブリスト表示ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string PortControlControlJobListButton
		{
			get
			{
				// Job list caption of the port control, independent of JobListButton.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortControlControlJobListButton;
			}
		}

		/// <summary>
		/// リソースファイルからポートリストお気に入り表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlFavoriteHeader
		{
			get
			{
				// Favorite header of the port list, the first of its column headers.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlFavoriteHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリストポート名表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlPortNameHeader
		{
			get
			{
				// Port name header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlPortNameHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリストファイル名表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlFileNameHeader
		{
			get
			{
				// File name header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlFileNameHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリスト状態表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlStatusHeader
		{
			get
			{
				// Status header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlStatusHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリスト操作表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlControlHeader
		{
			get
			{
				// Control header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlControlHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリストレベルメーター表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlAudioLevelMeterHeader
		{
			get
			{
				// Audio level meter header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlAudioLevelMeterHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリスト自動転送表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlAutoTransferHeader
		{
			get
			{
				// Auto transfer header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlAutoTransferHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリスト転送先（メインプライマリ）表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlTransferDestMPHeader
		{
			get
			{
				// Main primary destination header. The four destination headers are MP, MB, SP and
				// SB, each a separate member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlTransferDestMPHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリスト転送先（メインバックアップ）表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlTransferDestMBHeader
		{
			get
			{
				// Main backup destination header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlTransferDestMBHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリスト転送先（サブプライマリ）表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlTransferDestSPHeader
		{
			get
			{
				// Sub primary destination header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlTransferDestSPHeader;
			}
		}

		/// <summary>
		/// リソースファイルからポートリスト転送先（サブバックアップ）表示のプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlTransferDestSBHeader
		{
			get
			{
				// Sub backup destination header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlTransferDestSBHeader;
			}
		}

		/// <summary>
		/// リソースファイルから再生停止ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string PortListControlStop
		{
			get
			{
				// Stop caption used in the port list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortListControlStop;
			}
		}

		/// <summary>
		/// リソースファイルから素材リストダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDialogCaption
		{
			get
			{
				// Caption of the media list dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDialogCaption;
			}
		}

		/// <summary>
		/// リソースファイルから「素材リストダイアログのロードボタン」のプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDialogLoadButton
		{
			get
			{
				// Load caption of the media list dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDialogLoadButton;
			}
		}

		/// <summary>
		/// リソースファイルから「素材リストダイアログのキャンセルボタン」のプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDialogCancelButton
		{
			get
			{
				// Cancel caption of the media list dialog, separate from DialogCANCEL.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDialogCancelButton;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログキャプションのプロパティを取得して返します。
		/// </summary>
		public string DestinationConfirmDialogCaption
		{
			get
			{
				// Caption of the destination confirmation dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogCaption;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログメッセージのプロパティを取得して返します。
		/// </summary>
		public string DestinationConfirmDialogMessage
		{
			get
			{
				// Message of the destination confirmation dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogMessage;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログメッセージ(部分転送)のプロパティを取得して返します。
		/// </summary>
		public string DestinationConfirmDialogPartialTransferMessage
		{
			get
			{
				// Partial transfer variant of the message. The caller chooses between the two
				// messages; nothing here switches between them.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogPartialTransferMessage;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログメインタイトルのプロパティを取得して返します。
		/// </summary>
		public string DestinationConfirmDialogMainTitle
		{
			get
			{
				// Main title of the destination confirmation dialog, distinct from the four
				// primary and backup titles above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogMainTitle;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログサブタイトルのプロパティを取得して返します。
		/// </summary>
		public string DestinationConfirmDialogSubTitle
		{
			get
			{
				// Sub title of the destination confirmation dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogSubTitle;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログはいボタンのプロパティを取得して返します。
		/// </summary>
		public string DestinationConfirmDialogYesButton
		{
			get
			{
				// Yes caption of the destination confirmation dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogYesButton;
			}
		}

		/// <summary>
		/// リソースファイルから送信先確認ダイアログいいえボタンのプロパティを取得して返します。
		/// </summary>
		public string DestinationConfirmDialogCancelButton
		{
			get
			{
				// Second button caption of the destination confirmation dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DestinationConfirmDialogCancelButton;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルのすべて再生ボタンのプロパティを取得して返します。
		/// </summary>
		public string PlaybackPanelAllPlayButton
		{
			get
			{
				// All-play caption of the playback panel.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlaybackPanelAllPlayButton;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルのすべて再生ボタンのツールチップのプロパティを取得して返します。
		/// </summary>
		public string PlaybackPanelAllPlayButtonToolTip
		{
			get
			{
				// Tooltip for all-play.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlaybackPanelAllPlayButtonToolTip;
			}

		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルのすべて停止ボタンのプロパティを取得して返します。
		/// </summary>
		public string PlaybackPanelAllStopButton
		{
			get
			{
				// All-stop caption of the playback panel.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlaybackPanelAllStopButton;
			}
		}

		/// <summary>
		/// リソースファイルから再生コントロールパネルのすべて停止ボタンのツールチップのプロパティを取得して返します。
		/// </summary>
		public string PlaybackPanelAllStopButtonToolTip
		{
			get
			{
				// Tooltip for all-stop.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PlaybackPanelAllStopButtonToolTip;
			}
		}

		/// <summary>
		/// リソースファイルからリモートポートパネルのタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string RpPanelTitle
		{
			get
			{
				// Title of the remote port panel.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RpPanelTitle;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインオプションのタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneOptionTitle
		{
			get
			{
				// Title of the options section in the settings pane.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneOptionTitle;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインオプションのリクエストタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneOptionRequestTitle
		{
			get
			{
				// Request title of the options section.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneOptionRequestTitle;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインオプションのサブタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneOptionMessage
		{
			get
			{
				// Message of the options section.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneOptionMessage;
			}

		}

		/// <summary>
		/// リソースファイルから設定ペインオプション作成のサブタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneCreateOptionMessage
		{
			get
			{
				// Message shown for creating an option, a separate member from the plain options
				// message.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneCreateOptionMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインオプション一覧のタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneOptionListTitle
		{
			get
			{
				// Title of the option list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneOptionListTitle;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインオプション一覧ヘッダ「オプション名称」のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneOptionListHeaderName
		{
			get
			{
				// Name column header of the option list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneOptionListHeaderName;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインオプション一覧ヘッダ「オプションキー」のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneOptionListKey
		{
			get
			{
				// Key column header of the option list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneOptionListKey;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインのタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneTitle
		{
			get
			{
				// Settings pane title.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneTitle;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインのサブタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneMessage
		{
			get
			{
				// Settings pane message.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneMessage;
			}

		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ一覧のタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneServerListTitle
		{
			get
			{
				// Title of the server list in the settings pane, separate from ServerListTitle.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneServerListTitle;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ一覧ヘッダ「名称」のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneServerListHeaderName
		{
			get
			{
				// Name column header of that server list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneServerListHeaderName;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバー覧ヘッダ「コントロールアドレス」のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneServerListControlAddress
		{
			get
			{
				// Control address column header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneServerListControlAddress;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバー覧ヘッダ「転送アドレス」のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneServerListTransferAddress
		{
			get
			{
				// Transfer address column header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneServerListTransferAddress;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ設定ダイアログのFTPユーザ名入力欄のプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogFtpUserName
		{
			get
			{
				// Label for the FTP user name field. Only the label comes from here; the entered
				// value is not touched.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogFtpUserName;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ設定ダイアログのFTPパスワード入力欄のプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogFtpPassword
		{
			get
			{
				// Label for the FTP password field. This getter returns label text, not any stored
				// password.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogFtpPassword;
			}
		}
		/// <summary>
		/// リソースファイルから設定ペインポート設定のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPanePortSettings
		{
			get
			{
				// Port settings label in the settings pane.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPanePortSettings;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインの追加ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneAdd
		{
			get
			{
				// Add caption in the settings pane.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneAdd;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ登録ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneImportAndAdd
		{
			get
			{
				// Import-and-add caption.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneImportAndAdd;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインの編集ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneEdit
		{
			get
			{
				// Edit caption.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneEdit;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインの削除ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneDelete
		{
			get
			{
				// Delete caption in the settings pane.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneDelete;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインの作成ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneCreate
		{
			get
			{
				// Create caption.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneCreate;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインのサーバ設定ダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogCaption
		{
			get
			{
				// Caption of the server settings dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogCaption;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ設定ダイアログのサーバー名のプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogServerName
		{
			get
			{
				// Server name label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogServerName;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ設定ダイアログの種別のラベルのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogType
		{
			get
			{
				// Type label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogType;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ設定ダイアログのコントロールIPアドレスのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogControlIpAddress
		{
			get
			{
				// Control IP address label. The text only names the field; no address is read
				// here.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogControlIpAddress;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ設定ダイアログの転送IPアドレスのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogTransferIpAddress
		{
			get
			{
				// Transfer IP address label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogTransferIpAddress;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ設定ダイアログのOKボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogOkButton
		{
			get
			{
				// OK caption of the server settings dialog, separate from DialogOK.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogOkButton;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインサーバ設定ダイアログのキャンセルボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogCancelButton
		{
			get
			{
				// Cancel caption of the server settings dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogCancelButton;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogCaption
		{
			get
			{
				// Caption of the port settings dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogCaption;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの命名規則入力欄のRⅠプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogR1
		{
			get
			{
				// First of six naming-rule field labels, R1 through R6, each read from its own
				// member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogR1;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの命名規則入力欄のRⅡプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogR2
		{
			get
			{
				// Second naming-rule field label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogR2;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの命名規則入力欄のRⅢプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogR3
		{
			get
			{
				// Third naming-rule field label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogR3;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの命名規則入力欄のRⅣプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogR4
		{
			get
			{
				// Fourth naming-rule field label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogR4;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの命名規則入力欄のRⅤプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogR5
		{
			get
			{
				// Fifth naming-rule field label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogR5;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの命名規則入力欄のRⅥプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogR6
		{
			get
			{
				// Sixth naming-rule field label, the last of the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogR6;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのF5.5命名規則プロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogF55NamingRules
		{
			get
			{
				// Label for the F5.5 naming rule choice.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogF55NamingRules;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのカスタム命名規則プロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogCustomNamingRules
		{
			get
			{
				// Label for the custom naming rule choice.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogCustomNamingRules;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのカスタム命名規則マクロ挿入ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogCustomNamingRuleMacroButton
		{
			get
			{
				// Caption of the macro insert button. The macro dialog's own texts are read
				// further down.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogCustomNamingRuleMacroButton;
			}
		}


		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの命名規則設定プロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogNamingRules
		{
			get
			{
				// Naming-rule section label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogNamingRules;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送設定プロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogAutoTransfer
		{
			get
			{
				// Auto transfer section label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogAutoTransfer;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの素材名称のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogAutoTransferMedia
		{
			get
			{
				// Media name label for auto transfer.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogAutoTransferMedia;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのカメラのデバイス識別子入力欄のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogCamID
		{
			get
			{
				// Camera ID field label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogCamID;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのリール番号入力欄のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogReelNo
		{
			get
			{
				// Reel number field label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogReelNo;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのカメラのポジション入力欄のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogCameraPosition
		{
			get
			{
				// Camera position field label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogCameraPosition;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのショット番号入力欄のプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogShotNo
		{
			get
			{
				// Shot number field label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogShotNo;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのリール番号インクリメントの初期値かチェックの説明のツールチップのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogReelNoIncrementToolTip
		{
			get
			{
				// Tooltip that explains the reel number increment, returned as stored.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogReelNoIncrementToolTip;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送先設定プロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogMedia
		{
			get
			{
				// Media section label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogMedia;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのメインプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogMainMedia
		{
			get
			{
				// Main media label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogMainMedia;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのサブプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogSubMedia
		{
			get
			{
				// Sub media label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogSubMedia;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのOKボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogOkButton
		{
			get
			{
				// OK caption of the port settings dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogOkButton;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのコピーボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogCopyButton
		{
			get
			{
				// Copy caption of the port settings dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogCopyButton;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのサーバー名禁則文字エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogServerNameProhibitedCharacterErrorMessage
		{
			get
			{
				// Error text for prohibited characters in a server name. The validation itself is
				// not in this class.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogServerNameProhibitedCharacterErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのIPアドレス禁則文字エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogIpAddressErrorMessage
		{
			get
			{
				// Error text for an invalid IP address.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogIpAddressErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのサーバー名重複エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogServerNameDuplicationError
		{
			get
			{
				// Error text for a duplicate server name.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogServerNameDuplicationError;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送アドレス重複エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogTransferIpAddressDuplicationError
		{
			get
			{
				// Error text for a duplicate transfer address.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogTransferIpAddressDuplicationError;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのFTPユーザー名未入力エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogFtpUserNameIsNullErrorMessage
		{
			get
			{
				// Error text for an empty FTP user name.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogFtpUserNameIsNullErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのFTPパスワード入力エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogFtpUserPasswordIsNullErrorMessage
		{
			get
			{
				// Error text for an empty FTP password.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogFtpUserPasswordIsNullErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのFTPユーザー名最大文字超過エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingServerDialogFtpUserNameMaxLengthErrorMessage
		{
			get
			{
				// Error text for an FTP user name that is too long. Any length limit lives outside
				// this getter, which only supplies the wording.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingServerDialogFtpUserNameMaxLengthErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのキャンセルボタンのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogCancelButton
		{
			get
			{
				// Cancel caption of the port settings dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogCancelButton;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの設定転送フォルダエラーダイアログのキャプションのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferFolderErrorDialogCaption
		{
			get
			{
				// Caption of the transfer folder error dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferFolderErrorDialogCaption;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの設定転送フォルダエラーダイアログのOKのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferFolderErrorDialogOkButton
		{
			get
			{
				// OK caption of that error dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferFolderErrorDialogOkButton;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの設定転送フォルダエラーダイアログのメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferFolderErrorDialogMessage
		{
			get
			{
				// Message of that error dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferFolderErrorDialogMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送フォルダ禁則文字エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferFolderProhibitedCharacterErrorMessage
		{
			get
			{
				// Error text for prohibited characters in the transfer folder.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferFolderProhibitedCharacterErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送フォルダCCU専用上使用不可文字エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferFolderCcuProhibitedCharacterErrorMessage
		{
			get
			{
				// CCU-specific prohibited character error, a separate member from the general one
				// above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferFolderCcuProhibitedCharacterErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送フォルダ予約語設定エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferFolderReservedWordErrorMessage
		{
			get
			{
				// Reserved-word error for the transfer folder.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferFolderReservedWordErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送フォルダCCU専用フォルダ名の先頭文字エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferCcuFolderNameStartsInvalidCharErrorMessage
		{
			get
			{
				// Error text for a CCU folder name that starts with an invalid character.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferCcuFolderNameStartsInvalidCharErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送フォルダバックアップのみ設定時エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferOnlyBackupErrorMessage
		{
			get
			{
				// Error text for a backup-only setting.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferOnlyBackupErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの転送フォルダプライマリとバックアップ同一設定時エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingAutoTransferPrimaryEqualityBackupErrorMessage
		{
			get
			{
				// Error text for primary and backup being set the same.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingAutoTransferPrimaryEqualityBackupErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのメインプライマリのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogMainPrimaryMedia
		{
			get
			{
				// Main primary media label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogMainPrimaryMedia;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのサブプライマリのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogSubPrimaryMedia
		{
			get
			{
				// Sub primary media label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogSubPrimaryMedia;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのメインバックアップのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogMainBackupMedia
		{
			get
			{
				// Main backup media label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogMainBackupMedia;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログのサブバックアップのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPortDialogSubBackupMedia
		{
			get
			{
				// Sub backup media label.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPortDialogSubBackupMedia;
			}
		}

		/// <summary>
		/// リソースファイルから命名規則マクロ挿入ダイアログのヘッダーのプロパティの値を取得して返します。
		/// </summary>
		public string InsertCustomNameRuleMacroDialogMacroDataGridMacroHeader
		{
			get
			{
				// Macro column header of the macro insert dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().InsertCustomNameRuleMacroDialogMacroDataGridMacroHeader;
			}
		}

		/// <summary>
		/// リソースファイルから命名規則マクロ挿入ダイアログの説明のプロパティの値を取得して返します。
		/// </summary>
		public string InsertCustomNameRuleMacroDialogMacroDataGridDescriptionHeader
		{
			get
			{
				// Description column header of the macro insert dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().InsertCustomNameRuleMacroDialogMacroDataGridDescriptionHeader;
			}
		}

		/// <summary>
		/// リソースファイルから命名規則マクロ挿入ダイアログの挿入ボタンのプロパティの値を取得して返します。
		/// </summary>
		public string InsertCustomNameRuleMacroDialogInsertButton
		{
			get
			{
				// Insert caption of the macro insert dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().InsertCustomNameRuleMacroDialogInsertButton;
			}
		}

		/// <summary>
		/// リソースファイルから命名規則マクロ挿入ダイアログのキャンセルボタンのプロパティの値を取得して返します。
		/// </summary>
		public string InsertCustomNameRuleMacroDialogCancelButton
		{
			get
			{
				// Cancel caption of the macro insert dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().InsertCustomNameRuleMacroDialogCancelButton;
			}
		}

		/// <summary>
		/// リソースファイルからジョブ一覧のタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string JobListTitle
		{
			get
			{
				// Job list title.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListTitle;
			}
		}

		/// <summary>
		/// リソースファイルから警告一覧のタイトルのプロパティの値を取得して返します。
		/// </summary>
		public string WarningListTitle
		{
			get
			{
				// Warning list title.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().WarningListTitle;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「ファイル名」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderFileName
		{
			get
			{
				// File name header, the first of the job list headers, each a separate member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderFileName;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「転送元」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderSource
		{
			get
			{
				// Source header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderSource;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「転送先」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderDestination
		{
			get
			{
				// Destination header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderDestination;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「状態」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderStatus
		{
			get
			{
				// Status header, separate from ServerListHeaderStatus.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderStatus;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「進捗率」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderProgress
		{
			get
			{
				// Progress header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderProgress;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「速度」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderSpeed
		{
			get
			{
				// Speed header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderSpeed;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「残り時間」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderRemainingTime
		{
			get
			{
				// Remaining time header, separate from RemainingTimeText.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderRemainingTime;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「作成日時」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderCreateTime
		{
			get
			{
				// Create time header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderCreateTime;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「転送開始時刻」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderStartTime
		{
			get
			{
				// Start time header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderStartTime;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「転送終了時刻」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderEndTime
		{
			get
			{
				// End time header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderEndTime;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト一覧ヘッダ「エラー詳細」のプロパティの値を取得して返します。
		/// </summary>
		public string JobListHeaderErrorMessage
		{
			get
			{
				// Error detail header.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListHeaderErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト作成時刻フォーマットのプロパティの値を取得して返します。
		/// </summary>
		public string JobListTimeFormatCreateTime
		{
			get
			{
				// Format pattern for the create time. It is applied by the caller, since this
				// getter returns the pattern unformatted.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListTimeFormatCreateTime;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト転送開始時刻フォーマットのプロパティの値を取得して返します。
		/// </summary>
		public string JobListTimeFormatStartTime
		{
			get
			{
				// Format pattern for the start time, a separate member so that each column can use
				// its own layout.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListTimeFormatStartTime;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト転送終了時刻フォーマットのプロパティの値を取得して返します。
		/// </summary>
		public string JobListTimeFormatEndTime
		{
			get
			{
				// Format pattern for the end time.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListTimeFormatEndTime;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト再転送コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string JobListItemContextMenuReTransfer
		{
			get
			{
				// Re-transfer entry of the job list context menu.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListItemContextMenuReTransfer;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト転送取り消しコンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string JobListItemContextMenuTransferCancel
		{
			get
			{
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListItemContextMenuTransferCancel;
			}
		}

		/// <summary>
		/// リソースファイルからジョブリスト最新に更新コンテキストメニューのプロパティの値を取得して返します。
		/// </summary>
		public string JobListItemContextMenuRefresh
		{
			get
			{
				// Refresh entry of the job list context menu, separate from the server-list and
				// media-list refresh entries.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().JobListItemContextMenuRefresh;
			}
		}

		/// <summary>
		/// リソースファイルからエラーコードに対応するメッセージを返します。
		/// </summary>
		public string MWARC00001102
		{
			get
			{
				// The public name drops the Error_ prefix that the info member carries, so code
				// holding only the bare code can use it as the property name.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC00001102;
			}
		}

		/// <summary>
		/// リソースファイルからエラーコードに対応するメッセージを返します。
		/// </summary>
		public string MWARC00001101
		{
			get
			{
				// Same mapping for the neighbouring code: the bare property name reads the member
				// with the Error_ prefix.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC00001101;
			}
		}

		/// <summary>
		/// リソースファイルからエラーコードに対応するメッセージを返します。
		/// </summary>
		public string MWARC00001000
		{
			get
			{
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC0000100;
			}
		}

		/// <summary>
		/// リソースファイルからエラーコードに対応するメッセージを返します。
		/// </summary>
		public string MWARC00003001
		{
			get
			{
				// Each error code is a separate member. Adding a code means adding an Error_
				// member and a getter like this one.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC00003001;
			}
		}

		/// <summary>
		/// リソースファイルからエラーコードに対応するメッセージを返します。
		/// </summary>
		public string MWARC00003002
		{
			get
			{
				// Message for this code, returned without substitution.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC00003002;
			}
		}

		/// <summary>
		/// リソースファイルからエラーコードに対応するメッセージを返します。
		/// </summary>
		public string MWARC00003003
		{
			get
			{
				// Message for this code, fetched through the same singleton chain.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC00003003;
			}
		}

		/// <summary>
		/// リソースファイルからエラーコードに対応するメッセージを返します。
		/// </summary>
		public string MWARC00004000
		{
			get
			{
				// Message for this code. Nothing here checks that the code exists, because the
				// compiler binds the member directly.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC00004000;
			}
		}

		/// <summary>
		/// リソースファイルからエラーコードに対応するメッセージを返します。
		/// </summary>
		public string MWARC00003000
		{
			get
			{
				// Message for this code, again bound by name at compile time.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC00003000;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041002
		{
			get
			{
				// First of the codes in this second group, using the same prefix mapping as above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041002;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041003
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041003;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041004
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041004;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041005
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041005;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041006
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041006;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041008
		{
			get
			{
				// This group has no property for code ...1007, so only the codes shown here can be
				// read this way.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041008;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041009
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041009;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041010
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041010;
			}
		}


		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041011
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041011;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041012
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041012;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041013
		{
			get
			{
				// Next code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041013;
			}
		}

		/// <summary>
		/// リソースファイルから内部エラーのエラーコードを返します。
		/// </summary>
		public string MWARC11041014
		{
			get
			{
				// Last code in the group.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_MWARC11041014;
			}
		}
		/// <summary>
		/// リソースファイルからエラー既定値のプロパティの値を取得して返します。
		/// </summary>
		public string Error_Default
		{
			get
			{
				// Unlike the code getters above, this property keeps the Error_ prefix in its own
				// name, matching the info member exactly.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().Error_Default;
			}
		}

		/// <summary>
		/// リソースファイルから例外の状況メッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SorryForTrouble
		{
			get
			{
				// Text shown for the situation when an exception occurs.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SorryForTrouble;
			}
		}

		/// <summary>
		/// リソースファイルからスレッドエラーのプロパティの値を取得して返します。
		/// </summary>
		public string StudioRecThreadError
		{
			get
			{
				// Thread error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().StudioRecThreadError;
			}
		}

		/// <summary>
		/// リソースファイルから例外探索メソッド名メッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ExceptionCategory
		{
			get
			{
				// Exception category text, returned as stored.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ExceptionCategory;
			}
		}

		/// <summary>
		/// リソースファイルからその他のエラーのプロパティの値を取得して返します。
		/// </summary>
		public string StudioRecError
		{
			get
			{
				// Text for other errors.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().StudioRecError;
			}

		}

		/// <summary>
		/// リソースファイルから放送名日付フォーマットのプロパティの値を取得して返します。
		/// </summary>
		public string BroadcastNameYearMonthDay
		{
			get
			{
				// A date format pattern rather than finished text. Filling in the year, month and
				// day is left to the caller.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().BroadcastNameYearMonthDay;
			}

		}

		/// <summary>
		/// リソースファイルからサーバ一覧削除時サーバー固定エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteServerErrorMessage
		{
			get
			{
				// Error text for a server-list deletion refused because the server is fixed, the
				// first of several delete errors, each a separate member.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteServerErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバ一覧削除時記録/再生エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteRecPlayErrorMessage
		{
			get
			{
				// Delete error text while recording or playing.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteRecPlayErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバ一覧削除時記録エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteRecErrorMessage
		{
			get
			{
				// Delete error text while recording.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteRecErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバ一覧削除時削除禁止エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteInhibitErrorMessage
		{
			get
			{
				// Delete error text when deletion is inhibited.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteInhibitErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバ一覧削除時ファイル不在エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteNotExistErrorMessage
		{
			get
			{
				// Delete error text when the file does not exist.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteNotExistErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバ一覧削除時転送状態エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteTransferErrorMessage
		{
			get
			{
				// Delete error text during a transfer.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteTransferErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバ一覧削除時の読み出し中エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListDeleteRetrieveErrorMessage
		{
			get
			{
				// Delete error text during a retrieve.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListDeleteRetrieveErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから送信エリア取得できない読み出し中エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListTransferRetrieveErrorMessage
		{
			get
			{
				// Error text when the send area cannot be obtained during a retrieve.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListTransferRetrieveErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから再生エリア取得できない読み出し中エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListPlayRetrieveErrorMessage
		{
			get
			{
				// Error text when the play area cannot be obtained during a retrieve.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListPlayRetrieveErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから部分転送クリップ情報取得失敗エラーのプロパティの値を取得して返します。
		/// </summary>
		public string PartialTransferGetClipInfoErrorMessage
		{
			get
			{
				// Partial transfer error text for failing to get clip information.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PartialTransferGetClipInfoErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから部分転送何も入力されていないエラーのプロパティの値を取得して返します。
		/// </summary>
		public string PartialTransferInputTextErrorMessage
		{
			get
			{
				// Partial transfer error text for empty input.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PartialTransferInputTextErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから部分転送TCにエラーがあります。のプロパティの値を取得して返します。
		/// </summary>
		public string PartialTransferTCNotExistErrorMessage
		{
			get
			{
				// Partial transfer error text for a timecode problem.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PartialTransferTCNotExistErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから部分転送Start TCのエラーのプロパティの値を取得して返します。
		/// </summary>
		public string PartialTransferStartTCInvalidErrorMessage
		{
			get
			{
				// Partial transfer error text for an invalid start timecode.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PartialTransferStartTCInvalidErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから部分転送End TCのエラーのプロパティの値を取得して返します。
		/// </summary>
		public string PartialTransferEndTCInvalidErrorMessage
		{
			get
			{
				// Partial transfer error text for an invalid end timecode. Start and end use
				// separate members so that each can name its own field.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PartialTransferEndTCInvalidErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから部分転送クリップTC情報取得失敗エラーのプロパティの値を取得して返します。
		/// </summary>
		public string PartialTransferCouldNotGetClipTCInfoErrorMessage
		{
			get
			{
				// Partial transfer error text for failing to get clip timecode information.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PartialTransferCouldNotGetClipTCInfoErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル削除時ファイル使用不可エラーのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteFileErrorMessage
		{
			get
			{
				// Media-list delete error text for a file that cannot be used.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteFileErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル使用不可不明のエラーのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeleteFileOtherUseErrorMessage
		{
			get
			{
				// Media-list delete error text for a file used by something else.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeleteFileOtherUseErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからフォルダ作成エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string CreateFolderErrorMessage
		{
			get
			{
				// Folder creation error text, separate from NewFolderErrorMessage further down.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().CreateFolderErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからドライブが見つからないエラーのプロパティの値を取得して返します。
		/// </summary>
		public string DriveNotFoundErrorMessage
		{
			get
			{
				// Error text for a drive that was not found.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DriveNotFoundErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバーファイル無効な文字のエラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerFileInvalidCharErrorMessage
		{
			get
			{
				// Error text for an invalid character in a server file name.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerFileInvalidCharErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから無効な文字列のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ServerFileInvalidStringEndWithErrorMessage
		{
			get
			{
				// Error text for a name that ends with an invalid string.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerFileInvalidStringEndWithErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから無効な文字列のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ServerFileInvalidStringStartWithErrorMessage
		{
			get
			{
				// Error text for a name that starts with an invalid string, separate from the
				// ends-with case above.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerFileInvalidStringStartWithErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから名前を変更するエラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListRenameErrorMessage
		{
			get
			{
				// General rename error text for the server list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListRenameErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから名称変更時のエラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListRenameErrorByRecordingMessage
		{
			get
			{
				// Rename error text while recording.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListRenameErrorByRecordingMessage;
			}
		}

		/// <summary>
		/// リソースファイルから名称変更時のエラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListRenameErrorByTransferringMessage
		{
			get
			{
				// Rename error text while transferring.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListRenameErrorByTransferringMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材の側のフォルダが選択されていないエラーのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListDeletSelectFolderErrorMessage
		{
			get
			{
				// Error text for no folder being selected on the media side.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListDeletSelectFolderErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから最新の情報に更新フォルダ存在しないエラーのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListRefreshFolderNotExistsErrorMessage
		{
			get
			{
				// Error text for a folder that no longer exists at refresh.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListRefreshFolderNotExistsErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材リストにファイルが存在しないエラーのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListFileNotExistsErrorMessage
		{
			get
			{
				// Error text for a file missing from the media list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListFileNotExistsErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材リストでフォルダーが使用できないエラーのフォーマットのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListFolderAccessErrorMessage
		{
			get
			{
				// Folder access error. If the stored text is a format, filling it is left to the
				// caller.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListFolderAccessErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー一覧詳細ウィンドウの転送停止のコンファメーションメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ServerListTransferStopConfirmMessage
		{
			get
			{
				// Confirmation text asked before stopping a transfer.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerListTransferStopConfirmMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材リストで名称変更エラーのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListRenameErrorMessage
		{
			get
			{
				// Rename error text for the media list.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListRenameErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからファイル読み込みエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string FileLoadErrorMessage
		{
			get
			{
				// File load error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FileLoadErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル名の変更に失敗した場合のエラーのプロパティの値を取得して返します。
		/// </summary>
		public string FileRenameErrorMessage
		{
			get
			{
				// Error text for a failed rename of a media file.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FileRenameErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからフォルダ作成のオーバライト処理が失敗した場合のエラーのプロパティの値を取得して返します。
		/// </summary>
		public string MediaListNewFolderOrverWriteErrorMessage
		{
			get
			{
				// Error text for a failed overwrite while creating a folder.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaListNewFolderOrverWriteErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから最新の情報に更新フォルダ存在しないエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaListRefreshFolderNotExistsErrorMessage
		{
			get
			{
				// URM variant of the missing-folder-at-refresh error.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaListRefreshFolderNotExistsErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから失敗した。オフラインエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaListFailedErrorMessage
		{
			get
			{
				// URM failure error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaListFailedErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから再試行してください。タイムアウトエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaListTimeoutErrorMessage
		{
			get
			{
				// URM timeout error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaListTimeoutErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから失敗しました。ログイン失敗エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaListNasLoginFailedErrorMessage
		{
			get
			{
				// URM NAS login failure error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaListNasLoginFailedErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからNASが見つからないエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaListNasAlisasNotExistsErrorMessage
		{
			get
			{
				// URM NAS alias not found error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaListNasAlisasNotExistsErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからNASのルートフォルダパス変更エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaListNasRootDirectoryPathChangedErrorMessage
		{
			get
			{
				// URM error text for a changed NAS root folder path.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaListNasRootDirectoryPathChangedErrorMessage;
			}

		}

		/// <summary>
		/// リソースファイルからフォルダが見つからないエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string DirectoryNotFoundErrorMessage
		{
			get
			{
				// Error text for a folder that was not found.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().DirectoryNotFoundErrorMessage;
			}

		}

		/// <summary>
		/// リソースファイルからマウントのエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MountErrorMessage
		{
			get
			{
				// Mount error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MountErrorMessage;
			}

		}

		/// <summary>
		/// リソースファイルからアンマウントのエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UnMountErrorMessage
		{
			get
			{
				// Unmount error text, separate from the mount error.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UnMountErrorMessage;
			}

		}

		/// <summary>
		/// リソースファイルから初期化のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string FormatErrorMessage
		{
			get
			{
				// Format error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FormatErrorMessage;
			}

		}

		/// <summary>
		/// リソースファイルから作成エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string NewFolderErrorMessage
		{
			get
			{
				// Error text for creating a new folder.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().NewFolderErrorMessage;
			}

		}

		/// <summary>
		/// リソースファイルから終了時のダイアログのメッセージの第1行のプロパティの値を取得して返します。
		/// </summary>
		public string CloseConfirmDlgFirstLineMessage
		{
			get
			{
				// First line of the close confirmation. The two lines are separate members, and
				// joining them is the caller's job.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().CloseConfirmDlgFirstLineMessage;
			}
		}

		/// <summary>
		/// リソースファイルから終了時のダイアログのメッセージの第2行のプロパティの値を取得して返します。
		/// </summary>
		public string CloseConfirmDlgSecondLineMessage
		{
			get
			{
				// Second line of the close confirmation.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().CloseConfirmDlgSecondLineMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー登録数が制限を超えるのエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ServerRegisterNumberExcessErrorMessage
		{
			get
			{
				// Error text for exceeding the server registration limit. The limit itself is not
				// defined here.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerRegisterNumberExcessErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定を削除する確認メッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneDeleteConfirmMessage
		{
			get
			{
				// Confirmation text for deleting a setting.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneDeleteConfirmMessage;
			}
		}

		/// <summary>
		/// リソースファイルからポート設定ダイアログのリール番号未入力エラーのプロパティの値を取得して返します。
		/// </summary>
		public string PortSettingDlgReelNoInputErrorMessage
		{
			get
			{
				// Port settings error text for a missing reel number.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortSettingDlgReelNoInputErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからポート設定ダイアログのショット番号未入力エラーのプロパティの値を取得して返します。
		/// </summary>
		public string PortSettingDlgShotNoInputErrorMessage
		{
			get
			{
				// Port settings error text for a missing shot number.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortSettingDlgShotNoInputErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからポート設定ダイアログのカスタム命名規則未入力エラーのプロパティの値を取得して返します。
		/// </summary>
		public string PortSettingDlgRuleExpressionInputErrorMessage
		{
			get
			{
				// Port settings error text for a missing custom naming rule.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().PortSettingDlgRuleExpressionInputErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー編集エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneEditConnectedErrorMessage
		{
			get
			{
				// Error text for editing a connected server.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneEditConnectedErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインでオプションが未選択エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneNotSelectOptionErrorMessage
		{
			get
			{
				// Error text for no option being selected.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneNotSelectOptionErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインの削除でサーバが接続されているためのエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneDeleteConnectedErrorMessage
		{
			get
			{
				// Error text for deleting a connected server.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneDeleteConnectedErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから再接続処理を開始しますか？のプロパティの値を取得して返します。
		/// </summary>
		public string ConnectMWARetryMessage
		{
			get
			{
				// Text asking whether to start reconnecting.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ConnectMWARetryMessage;
			}
		}

		/// <summary>
		/// リソースファイルからMWAに接続できませんでしたのプロパティの値を取得して返します。
		/// </summary>
		public string ConnectMWAErrorMessage
		{
			get
			{
				// Text for a failed MWA connection.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ConnectMWAErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインのサーバ削除で転送完了していないためのエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string TransferingServerDeleteErrorMessage
		{
			get
			{
				// Error text for deleting a server while a transfer is unfinished.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().TransferingServerDeleteErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインのサーバの編集で転送完了していないためのエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string TransferingServerEditErrorMessage
		{
			get
			{
				// Error text for editing a server while a transfer is unfinished.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().TransferingServerEditErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから接続を終了しています。お待ちください。のプロパティの値を取得して返します。
		/// </summary>
		public string ClosingDialogMessage
		{
			get
			{
				// Main text of the closing dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ClosingDialogMessage;
			}
		}

		/// <summary>
		/// リソースファイルから詳細メッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ClosingDialogDetailMessage
		{
			get
			{
				// Detail text of the closing dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ClosingDialogDetailMessage;
			}
		}

		/// <summary>
		/// リソースファイルから強制終了メッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ClosingDialogForceQuitMessage
		{
			get
			{
				// Force-quit text of the closing dialog, separate from the ForceQuitButton
				// caption.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ClosingDialogForceQuitMessage;
			}
		}

		/// <summary>
		/// リソースファイルからメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string AutoTransfer1GbErrorMessage
		{
			get
			{
				// Auto transfer size-related error text, returned as stored.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AutoTransfer1GbErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string TransferMov1GbErrorMessage
		{
			get
			{
				// MOV transfer error text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().TransferMov1GbErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string TransferMovMxf1GbErrorMessage
		{
			get
			{
				// MOV and MXF transfer error text, a separate member from the MOV-only text.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().TransferMovMxf1GbErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインポート設定ダイアログの自動転送設定時サーバー未接続エラーのプロパティの値を取得して返します。
		/// </summary>
		public string AutoTransferSettingServerDisconnectErrorMessage
		{
			get
			{
				// Error text for setting up auto transfer while the server is disconnected.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().AutoTransferSettingServerDisconnectErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから再転送時サーバー未接続エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ReTransferServerDisconnectErrorMessage
		{
			get
			{
				// Error text for re-transferring while the server is disconnected.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ReTransferServerDisconnectErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから転送再送信エラーの送信先が空っぽのパス文字エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ReTransferDestPathEmptyErrorMessgae
		{
			get
			{
				// Error text for an empty destination path. The member name is spelled Messgae and
				// must be referenced with that exact spelling.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ReTransferDestPathEmptyErrorMessgae;
			}
		}

		/// <summary>
		/// リソースファイルから読み出しファイル無効な文字のエラーのプロパティの値を取得して返します。
		/// </summary>
		public string RetrieveFileInvalidCharErrorMessage
		{
			get
			{
				// Error text for an invalid character in a retrieve file name.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RetrieveFileInvalidCharErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから無効な文字列のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string RetrieveFileInvalidStringStartWithErrorMessage
		{
			get
			{
				// Retrieve error text for a name with an invalid start.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RetrieveFileInvalidStringStartWithErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから読み出しファイル文字長エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string RetrieveFileInvalidLengthErrorMessage
		{
			get
			{
				// Retrieve error text for an invalid name length.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RetrieveFileInvalidLengthErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからBPU4800読み出しエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string RetrieveBPU4800ErrorMessage
		{
			get
			{
				// Retrieve error text specific to one device type.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RetrieveBPU4800ErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからMOV形式をサポートしていないエラーのプロパティの値を取得して返します。
		/// </summary>
		public string RetrieveMovPWS4400ErrorMessage
		{
			get
			{
				// Error text for an unsupported MOV format.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RetrieveMovPWS4400ErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからMOV形式をサポートしていないエラーのプロパティの値を取得して返します。
		/// </summary>
		public string RetrieveMovMxfPWS4400ErrorMessage
		{
			get
			{
				// Error text for an unsupported MOV and MXF format.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().RetrieveMovMxfPWS4400ErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー未接続の警告メッセージのプロパティの値を取得して返します。
		/// </summary>
		public string ServerNotConnectedWarningMessage
		{
			get
			{
				// Warning text for a server that is not connected.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerNotConnectedWarningMessage;
			}
		}

		/// <summary>
		/// リソースファイルから不完全なストレージマウントの警告メッセージ1のプロパティの値を取得して返します。
		/// </summary>
		public string NotMountedExternalStorage1WarningMessage
		{
			get
			{
				// First external storage mount warning. Messages 1 and 2 are separate members.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().NotMountedExternalStorage1WarningMessage;
			}
		}

		/// <summary>
		/// リソースファイルから不完全なストレージの警告マウントメッセージ2のプロパティの値を取得して返します。
		/// </summary>
		public string NotMountedExternalStorage2WarningMessage
		{
			get
			{
				// Second external storage mount warning.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().NotMountedExternalStorage2WarningMessage;
			}
		}

		/// <summary>
		/// リソースファイルから不完全なストレージの警告マウントメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string NotMountedNasStorageWarningMessage
		{
			get
			{
				// NAS storage mount warning.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().NotMountedNasStorageWarningMessage;
			}
		}

		/// <summary>
		/// リソースファイルからメモリ容量が小さいの警告メッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MemoryCapacityIsSmallWarningMessage
		{
			get
			{
				// Low memory warning.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MemoryCapacityIsSmallWarningMessage;
			}
		}

		/// <summary>
		/// リソースファイルから設定ペインのサーバー登録ウィザードのダイアログのヘッダーネームのプロパティの値を取得して返します。
		/// </summary>
		public string SettingPaneImportHeaderName
		{
			get
			{
				// Header name of the server import dialog.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SettingPaneImportHeaderName;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー登録のサーバー選択エラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerImportNotSelectedMessage
		{
			get
			{
				// Import error text when no server is selected.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerImportNotSelectedMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー登録の重複IPアドレスエラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerImportExistIpAddressMessage
		{
			get
			{
				// Import error text for an IP address that already exists.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerImportExistIpAddressMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー登録のファイルフォーマットエラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerImportNotCorrectFormatMessage
		{
			get
			{
				// Import error text for an incorrect file format.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerImportNotCorrectFormatMessage;
			}
		}

		/// <summary>
		/// リソースファイルからサーバー登録のファイルパスエラーのプロパティの値を取得して返します。
		/// </summary>
		public string ServerImportNotExistFilePathMessage
		{
			get
			{
				// Import error text for a file path that does not exist.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().ServerImportNotExistFilePathMessage;
			}
		}

		/// <summary>
		/// リソースファイルからデバイスファイルの読取り失敗エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string FailedDeviceFileErrorMessage
		{
			get
			{
				// Error text for a failed device file read.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FailedDeviceFileErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからデバイスファイルのアクセス失敗エラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string FailedDeviceFileAccessErrorMessage
		{
			get
			{
				// Error text for a failed device file access.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FailedDeviceFileAccessErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから読み出しリクエストのファイルフォーマットエラーのプロパティの値を取得して返します。
		/// </summary>
		public string FailedReadRequestErrorMessage
		{
			get
			{
				// Read request error text for a file format problem.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FailedReadRequestErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから読み出しリクエストのストレージ容量エラーのプロパティの値を取得して返します。
		/// </summary>
		public string FailedReadRequestStorageCapacityErrorMessage
		{
			get
			{
				// Read request error text for storage capacity.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FailedReadRequestStorageCapacityErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから読み出しリクエストのファイルが見つかりませんエラーのプロパティの値を取得して返します。
		/// </summary>
		public string FailedReadRequestNotFoundFileErrorMessage
		{
			get
			{
				// Read request error text for a file that was not found.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().FailedReadRequestNotFoundFileErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからパス選択ダイアログのノンサーバー接続エラーのプロパティの値を取得して返します。
		/// </summary>
		public string SelectPathDialogNotServerConnectedErrorMessage
		{
			get
			{
				// Path selection error text when no server is connected.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().SelectPathDialogNotServerConnectedErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルからローカルのストレージの容量不足の警告メッセージのプロパティの値を取得して返します。
		/// </summary>
		public string LocalStorageCapacityIsSmallWarningMessage
		{
			get
			{
				// Local storage low-capacity warning. The warning and the error below are separate
				// members.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().LocalStorageCapacityIsSmallWarningMessage;
			}
		}

		/// <summary>
		/// リソースファイルからローカルのストレージの容量不足のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string LocalStorageCapacityIsSmallErrorMessage
		{
			get
			{
				// Local storage low-capacity error.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().LocalStorageCapacityIsSmallErrorMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材フォルダ名の不正な文字のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MediaFolderNameHasInvalidCharMessage
		{
			get
			{
				// Error text for an invalid character in a media folder name.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaFolderNameHasInvalidCharMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材フォルダ名が予約語のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MediaFolderNameIsReservedwordMessage
		{
			get
			{
				// Error text for a media folder name that is a reserved word.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaFolderNameIsReservedwordMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材フォルダ名が無効な文字列のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MediaFolderNameIsInvalidStringMessage
		{
			get
			{
				// Error text for a media folder name that is an invalid string.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaFolderNameIsInvalidStringMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル名の不正な文字のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MediaFileNameHasInvalidCharMessage
		{
			get
			{
				// Error text for an invalid character in a media file name.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaFileNameHasInvalidCharMessage;
			}
		}

		/// <summary>
		/// リソースファイルからURM素材ファイル名の不正な文字のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaFileNameHasInvalidCharMessage
		{
			get
			{
				// URM variant of the invalid file-name character error.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaFileNameHasInvalidCharMessage;
			}
		}

		/// <summary>
		/// リソースファイルからURM素材ファイル名の先頭文字が不正なエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string UrmMediaFileNameStartsInvalidCharMessage
		{
			get
			{
				// URM error text for a file name that starts with an invalid character.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().UrmMediaFileNameStartsInvalidCharMessage;
			}
		}

		/// <summary>
		/// リソースファイルから素材ファイル名が予約語のエラーメッセージのプロパティの値を取得して返します。
		/// </summary>
		public string MediaFileNameIsReservedwordMessage
		{
			get
			{
				// Error text for a media file name that is a reserved word, the last of the typed
				// properties.
				return XmlResourceManager.GetInstance().GetXmlResourceInfo().MediaFileNameIsReservedwordMessage;
			}
		}

		/// <summary>
		/// リソースのXmlファイルのリソース情報クラスのインスタンスを返します。
		/// </summary>
		/// <returns>リソース情報クラスのインスタンス</returns>
		public static XmlResources GetXmlResources()
		{
			// Returns the single instance that the static field initializer created. The
			// constructor is private, so outside code cannot call new, and every caller shares
			// this one object.
			return instance;
		}


		/// <summary>
		/// 指定したリソース名から取得したリソース値を取得して返します。
		/// </summary>
		/// <param name="propertyName">リソース名</param>
		public string GetElementValue(string propertyName)
		{
			// Forwards the name string to the manager instead of binding a member at compile time.
			// A misspelled name is therefore not caught by the compiler, and the result depends on
			// how the manager resolves the name.
			return XmlResourceManager.GetInstance().GetElementValue(propertyName);
		}

		#region フィールド


		/// <summary>リソース情報クラスのインスタンス</summary>
		static XmlResources instance = new XmlResources();

		#endregion
	}
}
