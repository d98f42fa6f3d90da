/*
 * Abstract base for attached behaviours that carry a bindable Command and CommandParameter, so
 * derived behaviours for any DependencyObject type get both properties without declaring them.
 * Because the fields are static in a generic type, each closed type such as
 * CommandBehaviorBase<Window> registers its own pair. It only holds the values; running the
 * command is left to derived classes.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace RecControl.Behaviors
{
    /// <summary>
    /// Commandを含む添乗動作のプロトタイプ
    /// </summary>
    public abstract class CommandBehaviorBase<T> : Behavior<T>
        where T : DependencyObject
    {
        #region プロパティ

        #region CommandProperty

        /// <summary>
        /// Commandの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand),
                                        typeof(CommandBehaviorBase<T>),
                                        new UIPropertyMetadata());
        /// <summary>
        /// 実行するコマンド
        /// </summary>
        public ICommand Command
        {
            // The default metadata leaves it null until something is bound or set.
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        #endregion

        #region コマンドパラメータ

        /// <summary>
        /// CommandParameterの依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object),
                                        typeof(CommandBehaviorBase<T>),
                                        new UIPropertyMetadata());
        /// <summary>
        /// Commandに渡すパラメータ
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion

        #endregion
    }
}
