/*
 * Dispose(bool) releases every counted reference by looping on __AddrefCallsCount, then calls the
 * base Dispose and flags completion.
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
    internal unsafe partial class IMultiProcessingParamsInternal : IMultiProcessingParams, IDisposable
    {
        /// <summary>
        /// Makes repeated Dispose calls harmless no-ops.
        /// </summary>
        private bool _isDisposed = false;

        public override void Dispose(bool disposing)
        {
            if (this._isDisposed) return;
            // A count of 3 gives three Release calls, one per decrement.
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
