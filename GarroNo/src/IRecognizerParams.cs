using System;

namespace GarroNo
{
    /// <summary>
    /// An abstract class that represents a collection of recognition parameters for engine internal use
    /// </summary>
    public abstract unsafe partial class IRecognizerParams : IDisposable
    {
    }
}
