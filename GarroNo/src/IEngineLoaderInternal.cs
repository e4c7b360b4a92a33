/*
 * Dispose drops the native references this wrapper took, one Release per counted AddRef, then
 * defers to the base class; only the first call does any work.
 */
namespace GarroNo
{
    using System;
    using System.Security;
    
    internal partial class IEngineLoaderInternal: IEngineLoader, global::System.IDisposable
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
