/*
 * Dispose(bool) releases each reference tallied in __AddrefCallsCount, then calls the base Dispose
 * and flags the wrapper as disposed.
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
    internal unsafe partial class IPrepareImageModeInternal : PrepareImageMode, IDisposable
    {
        /// <summary>
        /// Makes Dispose idempotent.
        /// </summary>
        private bool _isDisposed = false;

        public override void Dispose(bool disposing)
        {
            if (this._isDisposed) return;
            // Each pass is one Release; a count of 3 gives three passes ending at 0.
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
