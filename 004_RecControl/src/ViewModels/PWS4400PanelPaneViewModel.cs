/*
 * Groups the inherited server port lists into pages for the PWS-4400 panel. Each server's list
 * goes to the first page whose ServerIdList contains that server id. A server that no page names
 * falls to the first page with an empty ServerIdList. The result maps a page number to a
 * dictionary of server id to port list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ingest;
using Ingest.Device;
using Utility;

using RecControl.Models;

using XmlResources = LangResource.XmlResources;
using RecControl.MVVM;

namespace RecControl.ViewModels
{
	public class PWS4400PanelPaneViewModel : PanelPaneViewModel
	{
		/// <summary>
		/// PWS-4400パネルで使用するPWS4400PanelPaneViewModelのインスタンスを作成します。
		/// </summary>
		/// <param name="ingestManager">収録部の制御を行うインスタンス。</param>
		public PWS4400PanelPaneViewModel(IngestManager ingestManager) : base(ingestManager) { }

		/// <summary>
		/// ページ番号とポートリストを関連づけた辞書情報を作成する。
		/// </summary>
		/// <returns>ページ番号とポートリストを関連づけた辞書情報。</returns>
		protected override Dictionary<int, Dictionary<int, List<PortViewModelBase>>> GetPageToServerPortList() {
			var pageToServerPorts = new Dictionary<int, Dictionary<int, List<PortViewModelBase>>>();
			foreach(var list in this.PortList) {
				var page = this.PageList.Values.FirstOrDefault(x => x.ServerIdList.Contains(list.Key));
				if(page == null) {
					page = this.PageList.Values.FirstOrDefault(x => x.ServerIdList.NotAny());
				}
				// The inner dictionary is created the first time a page receives a server, so
				// several servers can share one page.
				if(!pageToServerPorts.ContainsKey(page.PageNumber)) {
					pageToServerPorts[page.PageNumber] = new Dictionary<int, List<PortViewModelBase>>();
				}
				pageToServerPorts[page.PageNumber].Add(list.Key, list.Value);
			}
			return pageToServerPorts;
		}
	}
}
