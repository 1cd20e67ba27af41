/*
 * Declares the managed side of a COM ActiveX control: four int-backed enums for property values, a
 * dispatch-only event interface with one matching delegate per event, and a dual interface whose
 * methods and properties take and return VARIANTs. Late-bound calls reach the control through the
 * DispId on each member, so those numbers decide which member runs, not the order of declaration.
 * Event sinks implement IFingerXEvents, and each delegate repeats the signature of one of its
 * methods. Enum members take their position as their value, so reordering them changes what is
 * sent to the control.
 */
using System.Runtime.InteropServices;

namespace LorvoNo
{
    /// <summary>
    /// Values are 0, 1 and 2 in declaration order and cross the COM boundary as a plain int, so
    /// PrintScale reads and writes these numbers; reordering the members changes what the control
    /// receives.
    /// </summary>
    [Guid("66FF0B0F-18CD-41F4-97A7-2E50E0A9EE10")]
    public enum TxPrintScale : int
    {
        poNone,
        poProportional,
        poPrintToFit
    }

    /// <summary>
    /// Follows declaration order: mbLeft is 0, mbRight is 1 and mbMiddle is 2.
    /// </summary>
    [Guid("E34B6346-8A26-47FC-8929-318FB2C9E9D4")]
    public enum TxMouseButton : int
    {
        mbLeft,
        mbRight,
        mbMiddle
    }

    [Guid("4148B125-14A0-4ADD-9992-657D50AC4479")]
    public enum TxPopupMode : int
    {
        pmNone,
        pmAuto,
        pmExplicit
    }

    /// <summary>
    /// Four values, 0 through 3, used by AxBorderStyle.
    /// </summary>
    [Guid("B4832410-A716-400B-A7EA-827658E79BC4")]
    public enum TxActiveFormBorderStyle : int
    {
        afbNone,
        afbSingle,
        afbSunken,
        afbRaised
    }

    /// <summary>
    /// The control fires each event by invoking its DispId on this pure IDispatch interface, so
    /// members may be listed in any order, as here with 210 first.
    /// </summary>
    [ComImport(), Guid("676681F4-4A0A-4581-82A6-C8FDCB2FD019")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFingerXEvents
    {
        [DispId(210), PreserveSig]
        void OnPaint( );

        [DispId(201), PreserveSig]
        void OnActivate( );

        [DispId(202), PreserveSig]
        void OnClick( );

        [DispId(203), PreserveSig]
        void OnCreate( );

        [DispId(204), PreserveSig]
        void OnDblClick( );

        [DispId(205), PreserveSig]
        void OnDestroy( );

        [DispId(206), PreserveSig]
        void OnDeactivate( );

        [DispId(209), PreserveSig]
        void OnMouseLeave( );

        /// <summary>
        /// Key is marshaled in both directions, so a value the sink writes back reaches the control
        /// when the call returns.
        /// </summary>
        [DispId(207), PreserveSig]
        void OnKeyPress([In, Out] ref short Key);

        [DispId(208), PreserveSig]
        void OnMouseEnter( );
    }

    /// <summary>
    /// Hidden from COM, and its signature matches the IFingerXEvents method of the same name.
    /// </summary>
    [ComVisible(false)]
    public delegate void IFingerXEvents_OnActivateEventHandler();

    [ComVisible(false)]
    public delegate void IFingerXEvents_OnClickEventHandler();

    [ComVisible(false)]
    public delegate void IFingerXEvents_OnCreateEventHandler();

    [ComVisible(false)]
    public delegate void IFingerXEvents_OnDblClickEventHandler();

    [ComVisible(false)]
    public delegate void IFingerXEvents_OnDeactivateEventHandler();

    [ComVisible(false)]
    public delegate void IFingerXEvents_OnDestroyEventHandler();

    /// <summary>
    /// Keeps the by-reference short, so a handler can change the key just as a sink method can.
    /// </summary>
    [ComVisible(false)]
    public delegate void IFingerXEvents_OnKeyPressEventHandler([In, Out] ref short Key);

    [ComVisible(false)]
    public delegate void IFingerXEvents_OnMouseEnterEventHandler();

    [ComVisible(false)]
    public delegate void IFingerXEvents_OnMouseLeaveEventHandler();

    [ComVisible(false)]
    public delegate void IFingerXEvents_OnPaintEventHandler();

    /// <summary>
    /// Without an InterfaceType attribute the runtime treats the interface as dual. Early-bound
    /// calls go through the vtable in declaration order, and late-bound calls go through the
    /// DispIds.
    /// </summary>
    [ComImport(), Guid("F6A7497B-6B02-4742-B75A-395B6E697871")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IFingerX
    {
        /// <summary>
        /// DispId -512 is the standard OLE id of the Font stock property.
        /// </summary>
        [DispId(-512)]
        stdole.IFontDisp Font {
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// let_Font and set_Font share the Font id because COM tells property put (by value) from
        /// putref (by reference) by invoke kind, not by DispId.
        /// </summary>
        [DispId(-512)]
        void let_Font([In, MarshalAs(UnmanagedType.Interface)] stdole.IFontDisp Value );

        [DispId(-512)]
        void set_Font([In, MarshalAs(UnmanagedType.Interface)] ref stdole.IFontDisp Value );

        /// <summary>
        /// The result comes back as a VARIANT boxed into object, so callers must check its runtime
        /// type before using it.
        /// </summary>
        [DispId(226)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object TELTATROGetImgCode();

        /// <summary>
        /// Because the arguments are ref they are passed as VARIANT pointers, but [In] marshals
        /// them only toward the control. Changes the control makes are therefore not copied back
        /// into the caller's variables.
        /// </summary>
        [DispId(230)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object TELTATROMatch([In, MarshalAs(UnmanagedType.Struct)] ref object spFingerSrc, [In, MarshalAs(UnmanagedType.Struct)] ref object spFingerDst );

        [DispId(231)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object TELTATROSaveImg([In, MarshalAs(UnmanagedType.Struct)] ref object spFileName );

        /// <summary>
        /// Five positional VARIANT arguments; because each is ref, the caller must supply a
        /// variable for every one.
        /// </summary>
        [DispId(233)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object TELTATROUpLoadImgUFtp([In, MarshalAs(UnmanagedType.Struct)] ref object spHost, [In, MarshalAs(UnmanagedType.Struct)] ref object spPort, [In, MarshalAs(UnmanagedType.Struct)] ref object spUser, [In, MarshalAs(UnmanagedType.Struct)] ref object spPsw, [In, MarshalAs(UnmanagedType.Struct)] ref object spFileName );

        [DispId(235)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object TELTATROReadInfo([In, MarshalAs(UnmanagedType.Struct)] ref object spNotePage );

        [DispId(236)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object TELTATROWriteInfo([In, MarshalAs(UnmanagedType.Struct)] ref object spNotePage, [In, MarshalAs(UnmanagedType.Struct)] ref object spContent );

        [DispId(241)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ZAZADDFinger([In, MarshalAs(UnmanagedType.Struct)] ref object spPageId, [In, MarshalAs(UnmanagedType.Struct)] ref object spForceWrite );

        [DispId(242)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object TELTATROSearchFinger([In, MarshalAs(UnmanagedType.Struct)] ref object spStartPage, [In, MarshalAs(UnmanagedType.Struct)] ref object spEndPage );

        [DispId(243)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object TELTATRORegFinger();

        /// <summary>
        /// DispIds do not follow declaration order here (241, 242, 243, then 238 and 249). Dispatch
        /// callers depend only on the numbers.
        /// </summary>
        [DispId(238)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ZAZLEDSound_Set([In, MarshalAs(UnmanagedType.Struct)] ref object spType, [In, MarshalAs(UnmanagedType.Struct)] ref object spControl );

        [DispId(249)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ZAZLEDSound_Status([In, MarshalAs(UnmanagedType.Struct)] ref object spRed, [In, MarshalAs(UnmanagedType.Struct)] ref object spGreen, [In, MarshalAs(UnmanagedType.Struct)] ref object spSound );

        /// <summary>
        /// The properties below are the ones AxFingerX uses. Their place in the vtable is unknown (only
        /// tlbimp of the control's type library can give it), so they are appended after the members
        /// above; calls through the vtable may reach the wrong member until the real order is known.
        /// </summary>
        [DispId(201)]
        bool Visible { get; set; }

        [DispId(202)]
        bool AutoScroll { get; set; }

        [DispId(203)]
        bool AutoSize { get; set; }

        [DispId(204)]
        TxActiveFormBorderStyle AxBorderStyle { get; set; }

        /// <summary>
        /// -518 is the standard Caption id, and the string crosses as a BSTR in both directions.
        /// </summary>
        [DispId(-518)]
        string Caption { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// -501 is the standard BackColor id, and the uint carries an OLE_COLOR value.
        /// </summary>
        [DispId(-501)]
        uint Color { get; set; }

        [DispId(205)]
        bool KeyPreview { get; set; }

        [DispId(206)]
        int PixelsPerInch { get; set; }

        [DispId(207)]
        TxPrintScale PrintScale { get; set; }

        [DispId(208)]
        bool Scaled { get; set; }

        /// <summary>
        /// Only a getter is declared, so code that assigns Active does not compile. The same holds
        /// for AlignDisabled, MouseInClient, VisibleDockClientCount and the four Explicit
        /// properties.
        /// </summary>
        [DispId(209)]
        bool Active { get; }

        [DispId(210)]
        bool DropTarget { get; set; }

        [DispId(211)]
        string HelpFile { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(212)]
        TxPopupMode PopupMode { get; set; }

        [DispId(213)]
        bool ScreenSnap { get; set; }

        [DispId(214)]
        int SnapBuffer { get; set; }

        [DispId(215)]
        bool DockSite { get; set; }

        [DispId(216)]
        bool DoubleBuffered { get; set; }

        [DispId(217)]
        bool AlignDisabled { get; }

        [DispId(218)]
        bool MouseInClient { get; }

        [DispId(219)]
        int VisibleDockClientCount { get; }

        [DispId(220)]
        bool UseDockManager { get; set; }

        /// <summary>
        /// -514 is the standard Enabled id.
        /// </summary>
        [DispId(-514)]
        bool Enabled { get; set; }

        [DispId(221)]
        int ExplicitLeft { get; }

        [DispId(222)]
        int ExplicitTop { get; }

        [DispId(223)]
        int ExplicitWidth { get; }

        [DispId(224)]
        int ExplicitHeight { get; }

        [DispId(225)]
        bool AlignWithMargins { get; set; }

        /// <summary>
        /// An untyped VARIANT property: a read returns whatever type the control stores, boxed, and
        /// any value assigned is marshaled as a VARIANT.
        /// </summary>
        [DispId(227)]
        object ErrorCode { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(228)]
        object Msg { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(229)]
        object FingerCode { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// A plain int, unlike the VARIANT-typed spDeviceType at DispId 240; the two are separate
        /// members with separate ids.
        /// </summary>
        [DispId(232)]
        int DeviceType { get; set; }

        [DispId(234)]
        object Break { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(237)]
        object CharLen { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(239)]
        object SearchID { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(240)]
        object spDeviceType { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(244)]
        object spComPort { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(245)]
        object spBaudRate { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(246)]
        object BuffNumber { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        [DispId(247)]
        object TimeOut { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// As the last member it holds the last vtable slot, so members appended after it leave
        /// every existing slot offset unchanged.
        /// </summary>
        [DispId(248)]
        object MoudleBuffer { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }

}
