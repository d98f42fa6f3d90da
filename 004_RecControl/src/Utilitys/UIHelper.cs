/*
 * WPF helpers for walking element trees, reading modifier keys, refreshing collection views and
 * running work on the UI thread. GetFromPoint hit-tests a point and then climbs with GetParent,
 * which takes one step at a time through GetParentObject, until it finds an element of the
 * requested type. GetChild and GetFocusedChild search downward depth-first through the visual
 * tree. Invoke and IsUIThread use the dispatcher captured from Application.Current during static
 * initialization.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace RecControl.Utilitys
{
    public static class UIHelper
    {
        /// <summary>
        /// Read during static initialization, so Application.Current must already exist by then, or
        /// the initializer throws.
        /// </summary>
        private static Dispatcher currentDispatcher = Application.Current.Dispatcher;

        /// <summary>
        /// 座標から子要素の取得を行う
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reference"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static T GetFromPoint<T>(UIElement reference, Point point) where T : DependencyObject
        {
            // The hit element itself is returned when it is already a T; otherwise the search
            // continues upward from it.
            var obj = reference.InputHitTest(point) as DependencyObject;

            if (obj == null)
            {
                return null;
            }

            if (obj is T)
            {
                return (T)obj;
            }
            else
            {
                return UIHelper.GetParent<T>(obj);
            }
        }

        /// <summary>
        /// ある子要素の親要素の取得を行う
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="child"></param>
        /// <returns></returns>
        public static T GetParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Recursive upward search. It returns the nearest ancestor of type T, never the child
            // itself, or null once the root is passed.
            var parentObject = UIHelper.GetParentObject(child);

            if (parentObject == null)
            {
                return null;
            }

            var parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return UIHelper.GetParent<T>(parentObject);
            }
        }

        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }

            // Content elements such as text runs are not visuals, so their parent is taken from
            // ContentOperations first and then from the logical Parent of a
            // FrameworkContentElement.
            var contentElement = child as ContentElement;
            if (contentElement != null)
            {
                var parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                {
                    return parent;
                }

                var fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }

            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// 親要素から子要素の探索と取得を行う
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static T GetChild<T>(DependencyObject parent) where T : DependencyObject
        {
            // Pre-order depth-first search: each child is checked before its descendants. A deeper
            // match under an earlier child is therefore returned before a shallower match under a
            // later child.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child != null && child is T)
                {
                    return (T)child;
                }

                var childOfChild = GetChild<T>(child);

                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }

            return null;
        }

        public static T GetFocusedChild<T>(UIElement parent) where T : UIElement
        {
            // Same traversal as GetChild, returning the first T whose IsFocused is true; only
            // UIElement children are descended into.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child != null && child is T && child is UIElement && ((UIElement)child).IsFocused)
                {
                    return (T)child;
                }

                var childOfChild = child is UIElement ? GetFocusedChild<T>((UIElement)child) : null;

                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }

            return null;
        }

        public static bool HasCtrlKeyDown()
        {
            // Key states can carry Toggled alongside Down, so the mask tests Down alone, and
            // either Ctrl key counts.
            return (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) == KeyStates.Down
                || (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) == KeyStates.Down;
        }

        public static bool HasShiftKeyDown()
        {
            return (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) == KeyStates.Down
                || (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) == KeyStates.Down;
        }

        public static void RefreshCollectionView<T>(T source)
        {
            var view = CollectionViewSource.GetDefaultView(source);
            if (null != view)
            {
                view.Refresh();
            }
        }

        public static bool IsUIThread()
        {
            return currentDispatcher.CheckAccess();
        }

        public static void Invoke(Action action)
        {
            // On the UI thread the action runs synchronously. From any other thread it is queued
            // with BeginInvoke and this call returns before the action runs.
            if (IsUIThread())
            {
                action();
            }
            else
            {
                currentDispatcher.BeginInvoke(action);
            }
        }

        public static void ExecuteDataGridCellClickAction(DataGrid grid, DataGridCell cell)
        {
            // HandleSelectionForCellInput(cell, focus, anchor, retainPreviousSelection)
            MethodInfo method = typeof(DataGrid).GetMethod("HandleSelectionForCellInput", BindingFlags.Instance | BindingFlags.NonPublic);
            // anchor is true only when a row is already selected and Shift is held, so the
            // selection extends as a Shift-click would.
            bool anchor = grid.SelectedIndex != -1
                && HasShiftKeyDown();
            method.Invoke(grid, new object[]
            {
                cell,
                false, // focus
                anchor,
                false, // retainPreviousSelection
            });
        }

    }
}
