/*
 * Handles a main window's closing event using the window's view model. When that model asks for a
 * forced close, it shows a storage-capacity message. Otherwise, if close confirmation is enabled,
 * it asks the user and cancels the close on a "no". Whenever the close goes ahead, it marks the
 * application as terminating, collapses the view model and raises its closing dialog messenger.
 */
namespace RecControl.Behaviors
{
	using System;
	using System.ComponentModel;
	using System.Windows;

	using LangResource;
	using RecControl.MVVM;
	using RecControl.ViewModels;
	using RecControl.Views;
	using System.Windows.Interactivity;
	using Utility;
	public class CloseConfirmAction:TriggerAction<FrameworkElement>
	{
		protected override void Invoke( object parameter )
		{
			MainWindow view_model = base.AssociatedObject as MainWindow;
			CancelEventArgs e = parameter as CancelEventArgs;
			if (view_model!=null && e!=null)
			{
				MainWindowViewModel model = view_model.DataContext as MainWindowViewModel;
				if (model != null && model.IsForceClose)
				{
					var message = XmlResources.GetXmlResources().LocalStorageCapacityIsSmallErrorMessage;
					model.ForceCloseMessenger.Raise( new Message ( message ), m =>
					{
						Logger.WriteOperation( "ForceCloseDialog.");
						// A response that is not a bool, such as null, lets the close proceed; a
						// bool response leaves e.Cancel as the caller set it.
						if ( !( m.Response as bool? ).HasValue )
							e.Cancel = false;
					} );
					// Placed after Raise so it reflects whatever the callback left in e.Cancel.
					StaticPropertiesNotifier.IsTerminating = !e.Cancel;
					model.Visibility = Visibility.Collapsed;
					model.ClosingDialogMessenger.Raise();
					return;
				}
			
				if (model != null && model.IsOpenCloseConfirmDialog)
				{
					var message
						= XmlResources.GetXmlResources().CloseConfirmDlgFirstLineMessage + Environment.NewLine +
						  XmlResources.GetXmlResources().CloseConfirmDlgSecondLineMessage;
					model.CloseConfirmMessenger.Raise( new Message ( message ), m =>
					{
						Logger.WriteOperation( "Closed ConfirmDialog.");
						if ( m.Response as bool? == false )
						{
							e.Cancel = true;
						}
					} );
					if ( e.Cancel == false )
					{
						StaticPropertiesNotifier.IsTerminating = !e.Cancel;
						model.Visibility = Visibility.Collapsed;
						model.ClosingDialogMessenger.Raise();  
					}
				}			
			}
		}
	}
}
