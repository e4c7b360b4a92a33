namespace GarroNo
{
    using System;
    using System.Security;
    
    internal partial class ICRPageEventsInternal: ICRPageEvents, global::System.IDisposable
    {
        private bool _isDisposed;
        
        public override void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;
            // Each outstanding AddRef recorded in __AddrefCallsCount is matched by one Release
            // before the base dispose runs, so the native side sees the count drop to zero.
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
