/*
 * Shows a modal yes/no confirmation dialog whose caption, message and button contents come from
 * bindable dependency properties. When invoked by a plain trigger, it runs Command with
 * CommandParameter only if the user answers yes. When invoked with MessageEventArgs from a
 * messenger, it takes the message body as its text and hands the answer back through the message's
 * Response and callback. The dialog's view model is created on each invocation and disposed after
 * the dialog closes.
 */
namespace RecControl.Behaviors
{
	using System.Windows;
	using System.Windows.Input;
	using RecControl.ViewModels;
	using RecControl.Views;
	using System.Windows.Interactivity;

	public class ConfirmDialogAction : TriggerAction<FrameworkElement>
	{
		public ConfirmDialogAction()
		{
			// CanInvoke is set to true here because its registered metadata gives no default, and
			// the bool default of false would block every invocation.
			this.CanInvoke = true;
		}

		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.Register("Command", typeof(ICommand), typeof(ConfirmDialogAction),
										new UIPropertyMetadata());

		public static readonly DependencyProperty CommandParameterProperty =
			DependencyProperty.Register("CommandParameter", typeof(object), typeof(ConfirmDialogAction),
										new UIPropertyMetadata());

		public static readonly DependencyProperty MessageProperty =
			DependencyProperty.Register("Message", typeof (string ) , typeof (ConfirmDialogAction ) ,
				                                                                                 new UIPropertyMetadata ( ) );

		public static readonly DependencyProperty CaptionProperty=
			DependencyProperty.Register("Caption", typeof(string), typeof(ConfirmDialogAction),
																				 new UIPropertyMetadata());

		public static readonly DependencyProperty YESButtonContentProperty=
			DependencyProperty.Register("YESButtonContent", typeof(object), typeof(ConfirmDialogAction),
																				 new UIPropertyMetadata());

		public static readonly DependencyProperty NOButtonContentProperty=
			DependencyProperty.Register("NOButtonContent", typeof(object), typeof(ConfirmDialogAction),
																				 new UIPropertyMetadata());

		public static readonly DependencyProperty CanInvokeProperty =
			DependencyProperty.Register("CanInvoke", typeof(bool), typeof(ConfirmDialogAction),
										new UIPropertyMetadata());

		/// <summary>
		/// When Owner is unset, Invoke falls back to the application's main window as the dialog
		/// owner.
		/// </summary>
		public static readonly DependencyProperty OwnerProperty =
			DependencyProperty.Register("Owner", typeof(Window), typeof(ConfirmDialogAction),
																	new UIPropertyMetadata());

		public string Message
		{
			get { return (string)GetValue(MessageProperty); }
			set { SetValue(MessageProperty, value); }
		}

		public string Caption
		{
			get{ return (string)GetValue( CaptionProperty );}
			set{ SetValue( CaptionProperty , value);}
		}

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		public object YESButtonContent
		{
			get { return GetValue(YESButtonContentProperty); }
			set { SetValue(YESButtonContentProperty, value); }
		}

		public object NOButtonContent
		{
			get { return GetValue(NOButtonContentProperty); }
			set { SetValue(NOButtonContentProperty, value); }
		}

		public bool CanInvoke
		{
			get { return (bool)GetValue(CanInvokeProperty); }
			set { SetValue(CanInvokeProperty, value); }
		}

		public Window Owner
		{
			get { return (Window)GetValue(OwnerProperty); }
			set { SetValue(OwnerProperty, value); }
		}

		protected override void Invoke(object parameter)
		{
			// Returning here skips the dialog entirely, so neither Command nor a messenger
			// callback runs.
			if (!CanInvoke)
			{
				return;
			}
			// This is null when the trigger passes anything other than MessageEventArgs, which
			// selects the command path below.
			var args = parameter as MessageEventArgs;
			using ( var vm = new ConfirmDialogViewModel())
			{
				vm.Caption = Caption;
				vm.YESButtonContent = YESButtonContent;
				vm.NOButtonContent = NOButtonContent;
				if ( args == null )
				{
					vm.Message = Message;
					bool? result = new ConfirmDialog
						               {
							               DataContext = vm,
							               Owner = Owner != null ? Owner : Application.Current.MainWindow
						               }.ShowDialog ( );
					// Only an explicit true runs the command; a false or null result from
					// ShowDialog does nothing.
					if ( result == true && Command != null )
						Command.Execute ( CommandParameter );
				}
				else
				{
					// A body that is not a string, or is null, falls back to the bound Message
					// property.
					vm.Message = args.Message.Body as string ?? Message;
					bool? result = new ConfirmDialog
						               {
							               DataContext = vm,
							               Owner = Owner != null ? Owner : Application.Current.MainWindow
						               }.ShowDialog ( );
					// A null result skips the callback, so the sender never sees a Response.
					// Otherwise Response is set to the bool answer, for example false when the
					// user chose no.
					if ( result != null && args.Callback != null )
					{
						args.Message.Response = result.Value;
						args.Callback.Invoke ( args.Message );
					}
				}
			}
		}
	}
}
