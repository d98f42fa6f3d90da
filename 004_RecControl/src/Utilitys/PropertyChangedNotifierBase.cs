/*
 * Lets subclasses raise PropertyChanged for one name, several names, the calling member's name or
 * a property expression, and every path ends in the single-string RaisePropertyChanged. Dispose
 * unsubscribes every listener once, guarded by the Disposed flag, so later notices reach no one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace RecControl.Utilitys
{
    /// <summary>
    // PropertyChanged event notifier.
    /// </summary>
    public abstract class PropertyChangedNotifierBase : INotifyPropertyChanged, IDisposable
    {
        public PropertyChangedNotifierBase()
        {
            this.Disposed = false;
        }

        // property changed event

        public event PropertyChangedEventHandler PropertyChanged;

        // property block if name is invalid flag

        protected virtual Boolean ThrowOnInvalidPropertyName { get; set; }


        // disposed flag

        protected Boolean Disposed { get; set; }


        // destructor

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Disposed flag turns repeat calls into no-ops. Each delegate in the invocation list
        /// is removed separately, which leaves PropertyChanged null.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (this.Disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.PropertyChanged != null)
                {
                    foreach (var d in this.PropertyChanged.GetInvocationList())
                    {
                        this.PropertyChanged -= d as PropertyChangedEventHandler;
                    }
                }
            }

            this.Disposed = true;
        }



        // protected methods

        protected virtual void RaisePropertyChanged(String propertyName)
        {
            // Copying the delegate first means a listener removed between the null check and the
            // call cannot cause a null reference.
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A null array throws. Otherwise each name, in array order, raises its own event.
        /// </summary>
        protected virtual void RaisePropertyChanged(String[] propertyNames)
        {
            if (propertyNames == null)
            {
                throw new ArgumentNullException();
            }

            foreach (var p in propertyNames)
            {
                this.RaisePropertyChanged(p);
            }
        }

        /// <summary>
        /// The compiler supplies the caller's name, so a call inside the setter of a property Title
        /// raises Title.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.RaisePropertyChanged(propertyName);
        }


        protected virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var propertyName = Utils.ExtractPropertyName<T>(propertyExpression);
            this.RaisePropertyChanged(propertyName);
        }


        // private method

        [Conditional("DEBUG"), DebuggerStepThrough]
        private void VerifyPropertyName(String propertyName)
        {
            // Calls to this method are kept only in DEBUG builds. A name missing from this
            // object's TypeDescriptor properties throws only when ThrowOnInvalidPropertyName is
            // true.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var message = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(message);
                }
            }
        }
    }
}
