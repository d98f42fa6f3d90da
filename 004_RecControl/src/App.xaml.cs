/*
 * The application: its resources hold the provider of the UI texts (LanguageResources). On start-up
 * it registers the code-page encodings (the server import reads Shift_JIS), reads the installed
 * option licence, starts the log file upkeep and opens the main window over MainWindowViewModel.
 */
using System;
using System.Text;
using System.Windows;
using RecControl.Utilitys;
using RecControl.ViewModels;
using RecControl.Views;
using Utility;

namespace RecControl
{
    public partial class App : Application
    {
        /// <summary>
        /// ログファイル管理(24時間周期のタイマを保持する).
        /// </summary>
        private LogFileManager logFileManager;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // インストール済みオプションライセンスの読み込み.
            // ライセンスライブラリが無い場合は、オプションは未インストールのまま.
            try
            {
                if (OptionLicenseUtils.RegisterOptionLicense() == 0)
                {
                    OptionLicenseUtils.GetOptionLicense();
                }
            }
            catch (DllNotFoundException ex)
            {
                Logger.WriteWarn("Option license library not found: {0}", ex.Message);
            }
            catch (EntryPointNotFoundException ex)
            {
                Logger.WriteWarn("Option license library not usable: {0}", ex.Message);
            }

            this.logFileManager = new LogFileManager();
            this.logFileManager.Initialize();

            var window = new MainWindow { DataContext = new MainWindowViewModel() };
            this.MainWindow = window;
            window.Show();
        }
    }
}
