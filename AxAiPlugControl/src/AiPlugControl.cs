// Interop declaration for the event interface of the AiPlug ActiveX control. The GUID is a new one,
// because the control's real one is unknown, and so are its DispIds: until both are taken from the
// control (tlbimp), its events do not reach AxAiPlugEventMulticaster.
namespace AiPlugControl
{
    using System.Runtime.InteropServices;

    [ComImport(), Guid("f2d75fc5-7700-4568-bca2-dbd610e98932")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __AiPlug
    {
        void DataArrival(string data);

        void ErrorRaised(int number, string description);
    }
}
