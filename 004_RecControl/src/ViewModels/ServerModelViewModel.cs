/*
 * Builds the list of server models offered for selection, each paired with its display text.
 * Create walks the ServerModel enum in declaration order and keeps only the models found in
 * serverModelMap, so HDCU5500 appears only inside the text of the HDCU3500 entry.
 */
using System;
using System.Collections.Generic;

using Ingest.Device;
using RecControl.Utilitys;

namespace RecControl.ViewModels
{
	public class ServerModelViewModel : MVVM.ViewModelBase
	{
		private static Dictionary<ServerModel, object> serverModelMap = 
			new Dictionary<ServerModel, object>()
			{
				{ServerModel.PWS4400, "PWS-4400/PWS-4500/BPU4800"},
				{ServerModel.HDCU3500, "HDCU3500/HDCU5500"},
			};

		public ServerModelViewModel()
		{
		}

		public ServerModelViewModel(ServerModel model, object content)
		{
			this.ServerModel = model;
			this.Content = content;
		}

		public ServerModel ServerModel { get; private set; }

		public object Content { get; set; }

		public static List<ServerModelViewModel> Create()
		{
			var list = new List<ServerModelViewModel>();
			foreach(ServerModel model in Enum.GetValues(typeof(ServerModel))){
				if(ServerModelViewModel.serverModelMap.ContainsKey(model)){
					// オプションが導入されているかチェック
					if (model == ServerModel.HDCU3500 && !OptionLicenseUtils.InstalledOptions [0]) {
						continue;
					}
					list.Add(new ServerModelViewModel(model, ServerModelViewModel.serverModelMap[model]));
				}
			}
			return list;
		}
	}
}
