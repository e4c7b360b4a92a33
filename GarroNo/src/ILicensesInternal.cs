/*
 * Wraps a collection of ILicense items. GetEnumerator builds an EnumeratorImpl over this object if
 * it is not disposed, and Dispose(bool) calls Release once per count in __AddrefCallsCount before
 * base disposal.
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
    internal unsafe partial class ILicensesInternal : ILicenses, IIterable<ILicense>, IDisposable
    {
        /// <summary>
        /// Checked by both members and set at the end of Dispose.
        /// </summary>
        private bool _isDisposed = false;

        public override IEnumerator GetEnumerator()
        {
            // Throws ObjectDisposedException instead of enumerating released references.
            if (this._isDisposed) throw new System.ObjectDisposedException("ILicenses");
            return new EnumeratorImpl<ILicense>(this);
        }

        public override void Dispose(bool disposing)
        {
            if (this._isDisposed) return;
            // A count of 2 yields two Release calls before base.Dispose.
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
