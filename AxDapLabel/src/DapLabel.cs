// Interop declarations for the DapLabel electronic-label ActiveX control (DapConn), as used by
// AxDapConn. The GUIDs are new ones, because the control's real ones are unknown: until they are
// replaced by the real ones (tlbimp of the control), the cast in AxDapConn.AttachInterfaces and the
// event connection fail. The real DispIds and vtable order are unknown too, so _DapConn is declared
// dispatch-only without DispIds: its calls are bound to the control's members by name.
using System.Runtime.InteropServices;

namespace DapLabel
{
    [ComImport(), Guid("dfac6254-1831-465a-82d9-291e34cd5429")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DapConn
    {
        bool CloseLight();
        int LabelReply(short tGwNode, ref string commandTag, ref short rGwNode);
        bool SendData2(int childID, short gwNode, bool status);
        bool ClearDisplay50C(int childID, short gwNode, short dataType, short sound);
        bool SetLock(int child, short gwNode);
        bool BUZ_Off(int childID, short gwNode);
        bool BUZ_On(int childID, short gwNode);
        bool ParentSendData(int childID, string placeCode, short gwNode, short nColor);
        bool SendData(int childID, string placeCode, short gwNode, short nColor, short dataType, short sound);
        void CloseConn(short gwNode, ref string status);
        void API_Close(ref string status);
        void API_Open(ref string status);
        void StartConn(short gwNode, ref string status);
    }

    /// <summary>
    /// The control's event interface. AxDapConn handles none of its events, so it declares no members.
    /// </summary>
    [ComImport(), Guid("547d6df2-b6e9-4ddc-871c-da54d49fd9b3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __DapConn
    {
    }
}
