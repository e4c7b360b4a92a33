/*
 * Disposal first calls Release once per AddRef counted in __AddrefCallsCount until it reaches
 * zero, then runs the base disposal; a second Dispose returns at once.
 */
namespace GarroNo
{
    using System;
    using System.Security;
    
    internal partial class ICRDocumentEventsInternal: ICRDocumentEvents, global::System.IDisposable
    {
        private bool _isDisposed;
        
        public override void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;
            while (__AddrefCallsCount != 0u)
            {
                Release();
                __AddrefCallsCount--;
            }
            base.Dispose(disposing);
            _isDisposed = true;
        }
    }
}
