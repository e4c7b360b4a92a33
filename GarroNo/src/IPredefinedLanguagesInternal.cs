/*
 * Wraps a collection of IPredefinedLanguage items. GetEnumerator yields an EnumeratorImpl over
 * this object unless it is disposed, and Dispose(bool) issues one Release per count in
 * __AddrefCallsCount before the base Dispose.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using GarroNo;
using GarroNo.Interop;
using GarroNo.Interop.Types;
using GarroNo.Interop.Delegates;

// ReSharper disable InconsistentNaming
// ReSharper disable JoinDeclarationAndInitializer
// ReSharper disable RedundantExtendsListEntry
#pragma warning disable CS0169, CS0282, CS1591, CA1707, CA1401, IDE1006

namespace GarroNo
{
    internal unsafe partial class IPredefinedLanguagesInternal : IPredefinedLanguages, IIterable<IPredefinedLanguage>, IDisposable
    {
        /// <summary>
        /// Read by GetEnumerator and Dispose; set at the end of Dispose only.
        /// </summary>
        private bool _isDisposed = false;

        public override IEnumerator GetEnumerator()
        {
            // Throws ObjectDisposedException rather than hand out an enumerator over released
            // references.
            if (this._isDisposed) throw new System.ObjectDisposedException("IPredefinedLanguages");
            return new EnumeratorImpl<IPredefinedLanguage>(this);
        }

        public override void Dispose(bool disposing)
        {
            if (this._isDisposed) return;
            // A count of 2 gives two Release calls, then base.Dispose.
            while (__AddrefCallsCount != 0)
            {
                Release();
                __AddrefCallsCount--;
            }
            base.Dispose(disposing);
            _isDisposed = true;
        }
    }
}
