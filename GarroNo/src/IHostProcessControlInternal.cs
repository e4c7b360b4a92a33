/*
 * On the first Dispose, calls Release until __AddrefCallsCount is zero and then the base Dispose;
 * repeated calls return immediately because _isDisposed is set.
 */
namespace GarroNo
{
    using System;
    using System.Security;
    
    internal partial class IHostProcessControlInternal: IHostProcessControl, global::System.IDisposable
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
