namespace GarroNo.Interop { }
namespace GarroNo.Interop.Types { }
namespace GarroNo.Interop.Delegates { }
