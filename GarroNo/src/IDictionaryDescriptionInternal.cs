/*
 * Releases every counted reference when disposed: one Release per unit of __AddrefCallsCount, then
 * the base Dispose, then the disposed flag.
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
    internal unsafe partial class IDictionaryDescriptionInternal : IDictionaryDescription, IDisposable
    {
        /// <summary>
        /// Makes Dispose idempotent by short-circuiting any later call.
        /// </summary>
        private bool _isDisposed = false;

        public override void Dispose(bool disposing)
        {
            if (this._isDisposed) return;
            // Release comes before the decrement; a count of 3 produces three Release calls.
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
