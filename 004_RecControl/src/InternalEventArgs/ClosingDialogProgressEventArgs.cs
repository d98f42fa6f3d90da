/*
 * Holds the numerator and denominator of a closing progress dialog, and also acts as an equality
 * comparer that treats two instances as equal when both numbers match.
 */
using System;
using System.Collections.Generic;

namespace RecControl.InternalEventArgs
{
    public class ClosingDialogProgressEventArgs : EventArgs, IEqualityComparer<ClosingDialogProgressEventArgs>
    {
        /// <summary>
        /// プログレスダイアログの分母
        /// </summary>
        public int Denominator { get; private set; }

        /// <summary>
        /// プログレスダイアログの分子
        /// </summary>
        public int Numerator { get; private set; }

        public ClosingDialogProgressEventArgs(int denominator, int numerator)
        {
            Denominator = denominator;
            Numerator = numerator;
        }

        /// <summary>
        /// Both arguments are dereferenced, so neither may be null.
        /// </summary>
        public bool Equals(ClosingDialogProgressEventArgs x, ClosingDialogProgressEventArgs y)
        {
            return x.Denominator == y.Denominator && x.Numerator == y.Numerator;
        }

        public int GetHashCode(ClosingDialogProgressEventArgs obj)
        {
            // Example: denominator 2 and numerator 1 give (2*397)^1 = 795. The unchecked context
            // lets large products wrap instead of throwing.
            return unchecked((obj.Denominator * 397) ^ obj.Numerator);
        }
    }
}
