/*
 * Hosts an ActiveX control as a Windows Forms control by deriving from AxHost, which creates the
 * COM instance for the class id and manages its lifetime. After AxHost creates the instance,
 * AttachInterfaces stores it in ocx as an IFingerX reference. Almost every property and method
 * then forwards directly to that reference, and throws InvalidActiveXStateException while it is
 * unset. CreateSink registers an event sink on the control's IFingerXEvents connection point, and
 * DetachSink disconnects it. The internal RaiseOn methods fire the public events from private
 * delegate fields. Font and Enabled fall back to the AxHost values when the control is not
 * available.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LorvoNo;

namespace AxLorvoNo
{
  /// <summary>
  /// The GUID in this attribute is the same string the constructor passes to AxHost. The two must
  /// stay identical, or the attribute and the instance AxHost creates would name different classes.
  /// DesignTimeVisible(true) lets the control appear in the designer toolbox.
  /// </summary>
  [ClsidAttribute("{35515a76-3049-4d2a-8457-fd83173037e9}")]
  [DesignTimeVisible(true)]
  public class AxFingerX : AxHost
  {
    /// <summary>
    /// Typed reference to the live COM control. It is set only in AttachInterfaces and is null
    /// before the instance exists or when the cast fails. Every forwarding member checks it before
    /// use.
    /// </summary>
    private IFingerX ocx;
    /// <summary>
    /// Sink object handed to the connection point in CreateSink. It is built with this wrapper
    /// instance so it is tied to this control.
    /// </summary>
    private AxFingerXEventMulticaster eventMulticaster;
    /// <summary>
    /// Handle to the connection-point subscription. CreateSink creates it and DetachSink calls
    /// Disconnect on it, so those two calls must stay paired.
    /// </summary>
    private ConnectionPointCookie cookie;
    /// <summary>
    /// Backing delegates for the public events below. Each is combined or removed under the
    /// instance lock in the event accessors, and is invoked by the matching RaiseOn method.
    /// </summary>
    private EventHandler onActivate;
    private EventHandler onClick;
    private EventHandler onCreate;
    private EventHandler onDblClick;
    private EventHandler onDestroy;
    private EventHandler onDeactivate;
    /// <summary>
    /// This event uses the control's own handler type instead of EventHandler, because its
    /// arguments arrive as an IFingerXEvents_OnKeyPressEvent object.
    /// </summary>
    private IFingerXEvents_OnKeyPressEventHandler onKeyPress;
    private EventHandler onMouseEnter;
    private EventHandler onMouseLeave;
    private EventHandler onPaint;

    /// <summary>
    /// Hidden serialization keeps the Windows Forms designer from writing this value into generated
    /// code. Browsable(false) also hides it from the property grid. Both matter because reading the
    /// value needs a live control.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [DispId(201)]
    public virtual bool CtlVisible
    {
      // The null check comes before the COM call because ocx is unset until AxHost has created and
      // attached the control. The exception reports the property name and whether a get or a set
      // was attempted.
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (CtlVisible), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.Visible;
      }
      // The value is exposed as CtlVisible, so the host's own Visible property, inherited through
      // AxHost, keeps its separate meaning. This setter changes only the control's internal
      // visibility flag.
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (CtlVisible), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.Visible = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(202)]
    public virtual bool AutoScroll
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (AutoScroll), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.AutoScroll;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (AutoScroll), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.AutoScroll = value;
      }
    }

    /// <summary>
    /// Named CtlAutoSize so it does not collide with the AutoSize member inherited from Control. It
    /// reads and writes the control's AutoSize value directly.
    /// </summary>
    [DispId(203)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool CtlAutoSize
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (CtlAutoSize), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.AutoSize;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (CtlAutoSize), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.AutoSize = value;
      }
    }

    /// <summary>
    /// The value is an enum from the LorvoNo interop namespace and passes through unchanged. Any
    /// range checking happens on the control's side, not here.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(204)]
    public virtual TxActiveFormBorderStyle AxBorderStyle
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (AxBorderStyle), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.AxBorderStyle;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (AxBorderStyle), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.AxBorderStyle = value;
      }
    }

    /// <summary>
    /// Strings cross the COM boundary through interop marshaling. This wrapper adds no trimming or
    /// null handling of its own.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(-518)]
    public virtual string Caption
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Caption), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.Caption;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Caption), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.Caption = value;
      }
    }

    /// <summary>
    /// ComAliasName records that the control holds this value as a 32-bit OLE color, not a
    /// System.Drawing.Color. The getter and setter convert between the two forms.
    /// </summary>
    [ComAliasName("System.UInt32")]
    [DispId(-501)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Color Color
    {
      // GetColorFromOleColor turns the control's packed OLE value back into a Color. For example,
      // 0x000000FF has its red byte lowest and comes back as pure red.
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Color), AxHost.ActiveXInvokeKind.PropertyGet);
        return AxHost.GetColorFromOleColor(this.ocx.Color);
      }
      // The value is converted before it is sent to the control. For example, Color.FromArgb(255,
      // 0, 0) becomes the OLE value 0x000000FF. Only the RGB part survives, so the alpha channel
      // is not sent.
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Color), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.Color = AxHost.GetOleColorFromColor(value);
      }
    }

    /// <summary>
    /// Unlike most members, Font overrides the inherited Control.Font. It stays usable without a
    /// live control because the base value acts as a fallback.
    /// </summary>
    [Browsable(true)]
    [ComAliasName("stdole.IFontDisp")]
    [DispId(-512)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font
    {
      // The control's font is read only when ocx is attached and AxHost reports its property state
      // as valid. Otherwise the host-side Font is returned, so reading never throws here.
      get
      {
        if (this.ocx != null && this.PropsValid())
          return AxHost.GetFontFromIFont(this.ocx.Font);
        return base.Font;
      }
      // The setter runs in a set order. It converts the font first, then stores it on the base,
      // and forwards it to the control only if one is attached. If no control is attached yet,
      // only the base value is kept.
      set
      {
        // The conversion happens before anything is stored. The same IFontDisp object can then be
        // handed to the control after base.Font has been updated.
        stdole.IFontDisp ifontDisp = (stdole.IFontDisp) AxHost.GetIFontFromFont(value);
        base.Font = value;
        // let_Font is the interop's by-value font assignment, so the control receives the
        // converted font object instead of a reference to a property slot.
        if (this.ocx != null)
          this.ocx.let_Font(ifontDisp);
      }
    }

    [DispId(205)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool KeyPreview
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (KeyPreview), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.KeyPreview;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (KeyPreview), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.KeyPreview = value;
      }
    }

    /// <summary>
    /// This is an integer passed straight to the control with no conversion. A value set before the
    /// control exists throws, rather than being stored for later.
    /// </summary>
    [DispId(206)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int PixelsPerInch
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (PixelsPerInch), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.PixelsPerInch;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (PixelsPerInch), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.PixelsPerInch = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(207)]
    public virtual TxPrintScale PrintScale
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (PrintScale), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.PrintScale;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (PrintScale), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.PrintScale = value;
      }
    }

    [DispId(208)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool Scaled
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Scaled), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.Scaled;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Scaled), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.Scaled = value;
      }
    }

    /// <summary>
    /// This property is read-only and has no setter. The value can only be observed from the
    /// control, never assigned through the wrapper.
    /// </summary>
    [Browsable(false)]
    [DispId(209)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool Active
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Active), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.Active;
      }
    }

    [DispId(210)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool DropTarget
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (DropTarget), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.DropTarget;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (DropTarget), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.DropTarget = value;
      }
    }

    [DispId(211)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string HelpFile
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (HelpFile), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.HelpFile;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (HelpFile), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.HelpFile = value;
      }
    }

    [Browsable(false)]
    [DispId(212)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual TxPopupMode PopupMode
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (PopupMode), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.PopupMode;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (PopupMode), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.PopupMode = value;
      }
    }

    [DispId(213)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool ScreenSnap
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (ScreenSnap), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.ScreenSnap;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (ScreenSnap), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.ScreenSnap = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(214)]
    [Browsable(false)]
    public virtual int SnapBuffer
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (SnapBuffer), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.SnapBuffer;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (SnapBuffer), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.SnapBuffer = value;
      }
    }

    [DispId(215)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public virtual bool DockSite
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (DockSite), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.DockSite;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (DockSite), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.DockSite = value;
      }
    }

    [DispId(216)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool DoubleBuffered
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (DoubleBuffered), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.DoubleBuffered;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (DoubleBuffered), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.DoubleBuffered = value;
      }
    }

    /// <summary>
    /// Like Active, MouseInClient and VisibleDockClientCount, AlignDisabled only reads state
    /// reported by the control.
    /// </summary>
    [DispId(217)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public virtual bool AlignDisabled
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (AlignDisabled), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.AlignDisabled;
      }
    }

    [DispId(218)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public virtual bool MouseInClient
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (MouseInClient), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.MouseInClient;
      }
    }

    [Browsable(false)]
    [DispId(219)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int VisibleDockClientCount
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (VisibleDockClientCount), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.VisibleDockClientCount;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(220)]
    [Browsable(false)]
    public virtual bool UseDockManager
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (UseDockManager), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.UseDockManager;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (UseDockManager), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.UseDockManager = value;
      }
    }

    /// <summary>
    /// Enabled overrides Control.Enabled and follows the same fallback pattern as Font. Before the
    /// control is attached or while AxHost's property state is invalid, the base value is used.
    /// </summary>
    [DispId(-514)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public override bool Enabled
    {
      // With a live control whose property state is valid, the answer comes from the control, not
      // from the host.
      get
      {
        if (this.ocx != null && this.PropsValid())
          return this.ocx.Enabled;
        return base.Enabled;
      }
      // The base value is updated first and unconditionally. A value set before the control exists
      // is kept on the host even though it never reaches the control.
      set
      {
        base.Enabled = value;
        // When no control is attached, the setter returns quietly instead of throwing as the other
        // setters do.
        if (this.ocx == null)
          return;
        this.ocx.Enabled = value;
      }
    }

    /// <summary>
    /// ExplicitLeft, ExplicitTop, ExplicitWidth and ExplicitHeight are read-only integers taken
    /// from the control. They do not change the host's own Left, Top, Width or Height.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    [DispId(221)]
    public virtual int ExplicitLeft
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (ExplicitLeft), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.ExplicitLeft;
      }
    }

    [Browsable(false)]
    [DispId(222)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int ExplicitTop
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (ExplicitTop), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.ExplicitTop;
      }
    }

    [Browsable(false)]
    [DispId(223)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int ExplicitWidth
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (ExplicitWidth), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.ExplicitWidth;
      }
    }

    [DispId(224)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public virtual int ExplicitHeight
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (ExplicitHeight), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.ExplicitHeight;
      }
    }

    [DispId(225)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool AlignWithMargins
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (AlignWithMargins), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.AlignWithMargins;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (AlignWithMargins), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.AlignWithMargins = value;
      }
    }

    /// <summary>
    /// The COM side uses VARIANT for values typed object here. Callers must check the runtime type
    /// of whatever comes back, because the wrapper does no conversion.
    /// </summary>
    [DispId(227)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object ErrorCode
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (ErrorCode), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.ErrorCode;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (ErrorCode), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.ErrorCode = value;
      }
    }

    [DispId(228)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object Msg
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Msg), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.Msg;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Msg), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.Msg = value;
      }
    }

    /// <summary>
    /// As an object-typed property, this passes whatever boxed value the caller supplies straight
    /// to the control, and returns the control's value as it arrives.
    /// </summary>
    [DispId(229)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object FingerCode
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (FingerCode), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.FingerCode;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (FingerCode), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.FingerCode = value;
      }
    }

    [DispId(234)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object Break
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Break), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.Break;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (Break), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.Break = value;
      }
    }

    /// <summary>
    /// Unlike the neighbouring object-typed properties, DeviceType is a plain int, so the caller's
    /// value is marshaled as a 32-bit integer.
    /// </summary>
    [DispId(232)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual int DeviceType
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (DeviceType), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.DeviceType;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (DeviceType), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.DeviceType = value;
      }
    }

    /// <summary>
    /// CharLen, SearchID and the sp-prefixed settings below are object-typed. Each forwards to the
    /// identically named member on ocx with no validation in this wrapper.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DispId(237)]
    public virtual object CharLen
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (CharLen), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.CharLen;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (CharLen), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.CharLen = value;
      }
    }

    [DispId(239)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object SearchID
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (SearchID), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.SearchID;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (SearchID), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.SearchID = value;
      }
    }

    /// <summary>
    /// This property and spComPort, spBaudRate, BuffNumber, TimeOut and MoudleBuffer only store and
    /// read values on the control. Any effect they have depends on the control's own code.
    /// </summary>
    [DispId(240)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object spDeviceType
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (spDeviceType), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.spDeviceType;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (spDeviceType), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.spDeviceType = value;
      }
    }

    [DispId(244)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object spComPort
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (spComPort), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.spComPort;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (spComPort), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.spComPort = value;
      }
    }

    [DispId(245)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object spBaudRate
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (spBaudRate), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.spBaudRate;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (spBaudRate), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.spBaudRate = value;
      }
    }

    [DispId(246)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object BuffNumber
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (BuffNumber), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.BuffNumber;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (BuffNumber), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.BuffNumber = value;
      }
    }

    [DispId(247)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object TimeOut
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (TimeOut), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.TimeOut;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (TimeOut), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.TimeOut = value;
      }
    }

    [DispId(248)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object MoudleBuffer
    {
      get
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (MoudleBuffer), AxHost.ActiveXInvokeKind.PropertyGet);
        return this.ocx.MoudleBuffer;
      }
      set
      {
        if (this.ocx == null)
          throw new AxHost.InvalidActiveXStateException(nameof (MoudleBuffer), AxHost.ActiveXInvokeKind.PropertySet);
        this.ocx.MoudleBuffer = value;
      }
    }

    /// <summary>
    /// Each public event keeps its handlers in a private delegate field, not in Control's shared
    /// event list. The RaiseOn methods read those fields directly.
    /// </summary>
    public event EventHandler OnActivate
    {
      // MethodImplOptions.Synchronized locks on this instance for the duration of the accessor.
      // Concurrent add and remove calls on any of these events are therefore serialized against
      // each other.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onActivate += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onActivate -= value;
      }
    }

    public event EventHandler OnClick
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onClick += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onClick -= value;
      }
    }

    public event EventHandler OnCreate
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onCreate += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onCreate -= value;
      }
    }

    public event EventHandler OnDblClick
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onDblClick += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onDblClick -= value;
      }
    }

    public event EventHandler OnDestroy
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onDestroy += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onDestroy -= value;
      }
    }

    public event EventHandler OnDeactivate
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onDeactivate += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onDeactivate -= value;
      }
    }

    /// <summary>
    /// Handlers here must match IFingerXEvents_OnKeyPressEventHandler. They receive an
    /// IFingerXEvents_OnKeyPressEvent argument, not KeyPressEventArgs.
    /// </summary>
    public event IFingerXEvents_OnKeyPressEventHandler OnKeyPress
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onKeyPress += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onKeyPress -= value;
      }
    }

    public event EventHandler OnMouseEnter
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onMouseEnter += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onMouseEnter -= value;
      }
    }

    public event EventHandler OnMouseLeave
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onMouseLeave += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onMouseLeave -= value;
      }
    }

    public event EventHandler OnPaint
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        this.onPaint += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        this.onPaint -= value;
      }
    }

    /// <summary>
    /// The CLSID string tells AxHost which COM class to create. No COM call happens here; the
    /// instance is created later by AxHost, which then calls AttachInterfaces and CreateSink.
    /// </summary>
    public AxFingerX()
      : base("35515a76-3049-4d2a-8457-fd83173037e9")
    {
    }

    /// <summary>
    /// All the methods below follow one pattern. Each throws InvalidActiveXStateException with
    /// MethodInvoke if ocx is unset, otherwise it forwards its arguments and returns the control's
    /// result as an object.
    /// </summary>
    public virtual object TELTATROReadInfo(ref object spNotePage)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("TELTATROReadInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.TELTATROReadInfo(ref spNotePage);
    }

    /// <summary>
    /// Both arguments are passed by ref as VARIANTs. The control can replace either value, so
    /// callers should read them back after the call.
    /// </summary>
    public virtual object TELTATROWriteInfo(ref object spNotePage, ref object spContent)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("TELTATROWriteInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.TELTATROWriteInfo(ref spNotePage, ref spContent);
    }

    /// <summary>
    /// The result is returned as an untyped object. Any success or failure signal must be read from
    /// that value or from the control's ErrorCode and Msg properties, because this wrapper raises
    /// no error for it.
    /// </summary>
    public virtual object ZAZADDFinger(ref object spPageId, ref object spForceWrite)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("ZAZADDFinger", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.ZAZADDFinger(ref spPageId, ref spForceWrite);
    }

    /// <summary>
    /// The two page arguments go to the control by ref in the order given. This wrapper does not
    /// compare them or check their range.
    /// </summary>
    public virtual object TELTATROSearchFinger(ref object spStartPage, ref object spEndPage)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("TELTATROSearchFinger", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.TELTATROSearchFinger(ref spStartPage, ref spEndPage);
    }

    /// <summary>
    /// This method takes no arguments. Any input it needs comes from state set earlier on the
    /// control through the properties above.
    /// </summary>
    public virtual object TELTATRORegFinger()
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("TELTATRORegFinger", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.TELTATRORegFinger();
    }

    /// <summary>
    /// The type and control values go through unconverted. Their accepted ranges are defined by the
    /// control, not by this wrapper.
    /// </summary>
    public virtual object ZAZLEDSound_Set(ref object spType, ref object spControl)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("ZAZLEDSound_Set", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.ZAZLEDSound_Set(ref spType, ref spControl);
    }

    /// <summary>
    /// All three arguments are ref parameters, so the control can write a value into each one.
    /// Callers should pass variables and read them after the call returns.
    /// </summary>
    public virtual object ZAZLEDSound_Status(ref object spRed, ref object spGreen, ref object spSound)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("ZAZLEDSound_Status", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.ZAZLEDSound_Status(ref spRed, ref spGreen, ref spSound);
    }

    /// <summary>
    /// The value the control returns is passed back unchanged as an object, with no conversion in
    /// between.
    /// </summary>
    public virtual object TELTATROGetImgCode()
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("TELTATROGetImgCode", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.TELTATROGetImgCode();
    }

    /// <summary>
    /// The two values are handed to the control by ref in source, destination order. Swapping them
    /// changes which one the control treats as which.
    /// </summary>
    public virtual object TELTATROMatch(ref object spFingerSrc, ref object spFingerDst)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("TELTATROMatch", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.TELTATROMatch(ref spFingerSrc, ref spFingerDst);
    }

    /// <summary>
    /// The file name reaches the control as a VARIANT. Path validation and file creation happen
    /// entirely on the control's side.
    /// </summary>
    public virtual object TELTATROSaveImg(ref object spFileName)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("TELTATROSaveImg", AxHost.ActiveXInvokeKind.MethodInvoke);
      return this.ocx.TELTATROSaveImg(ref spFileName);
    }

    /// <summary>
    /// The five connection arguments are forwarded by ref in the declared order: host, port, user,
    /// password, file name. The control may overwrite any of them.
    /// </summary>
    public virtual object TELTATROUpLoadImgUFtp(
      ref object spHost,
      ref object spPort,
      ref object spUser,
      ref object spPsw,
      ref object spFileName)
    {
      if (this.ocx == null)
        throw new AxHost.InvalidActiveXStateException("TELTATROUpLoadImgUFtp", AxHost.ActiveXInvokeKind.MethodInvoke);
      // The password argument goes to the control exactly as given. This wrapper neither stores
      // nor transforms it.
      return this.ocx.TELTATROUpLoadImgUFtp(ref spHost, ref spPort, ref spUser, ref spPsw, ref spFileName);
    }

    /// <summary>
    /// AxHost calls this after the control has been created and attached. The sink therefore
    /// depends on ocx having been set by AttachInterfaces beforehand.
    /// </summary>
    protected override void CreateSink()
    {
      try
      {
        // The multicaster is built before the connection is made, because it is the object passed
        // to the connection point as the event receiver.
        this.eventMulticaster = new AxFingerXEventMulticaster(this);
        // ConnectionPointCookie finds the control's connection point for IFingerXEvents and
        // advises the multicaster on it. The resulting cookie is needed later to disconnect.
        this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof (IFingerXEvents));
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// AxHost calls this when the control is being torn down. It undoes the subscription made in
    /// CreateSink.
    /// </summary>
    protected override void DetachSink()
    {
      try
      {
        // Disconnect releases the connection-point subscription held by the cookie. Any exception
        // it raises is caught and discarded by the surrounding handler.
        this.cookie.Disconnect();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// AxHost calls this once the COM instance exists. This is the only place ocx is assigned.
    /// </summary>
    protected override void AttachInterfaces()
    {
      try
      {
        // GetOcx returns the underlying COM object, and the cast asks it for the IFingerX
        // interface. If that fails, the exception is caught, ocx remains null, and the forwarding
        // members throw InvalidActiveXStateException.
        this.ocx = (IFingerX) this.GetOcx();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// The RaiseOn methods are internal entry points that fire the corresponding public event with
    /// the sender and arguments they are given.
    /// </summary>
    internal void RaiseOnOnActivate(object sender, EventArgs e)
    {
      // With no handler subscribed, the call returns without doing anything, so an unhandled
      // control event is simply dropped.
      if (this.onActivate == null)
        return;
      this.onActivate(sender, e);
    }

    internal void RaiseOnOnClick(object sender, EventArgs e)
    {
      if (this.onClick == null)
        return;
      this.onClick(sender, e);
    }

    internal void RaiseOnOnCreate(object sender, EventArgs e)
    {
      if (this.onCreate == null)
        return;
      this.onCreate(sender, e);
    }

    internal void RaiseOnOnDblClick(object sender, EventArgs e)
    {
      if (this.onDblClick == null)
        return;
      this.onDblClick(sender, e);
    }

    internal void RaiseOnOnDestroy(object sender, EventArgs e)
    {
      if (this.onDestroy == null)
        return;
      this.onDestroy(sender, e);
    }

    internal void RaiseOnOnDeactivate(object sender, EventArgs e)
    {
      if (this.onDeactivate == null)
        return;
      this.onDeactivate(sender, e);
    }

    /// <summary>
    /// This is the only raise method with a custom argument type. It passes the
    /// IFingerXEvents_OnKeyPressEvent object through to the handlers unchanged.
    /// </summary>
    internal void RaiseOnOnKeyPress(object sender, IFingerXEvents_OnKeyPressEvent e)
    {
      if (this.onKeyPress == null)
        return;
      this.onKeyPress(sender, e);
    }

    internal void RaiseOnOnMouseEnter(object sender, EventArgs e)
    {
      if (this.onMouseEnter == null)
        return;
      this.onMouseEnter(sender, e);
    }

    internal void RaiseOnOnMouseLeave(object sender, EventArgs e)
    {
      if (this.onMouseLeave == null)
        return;
      this.onMouseLeave(sender, e);
    }

    /// <summary>
    /// The Paint raise follows the same null check as the others. Subscribers are invoked
    /// synchronously on the calling thread, in subscription order.
    /// </summary>
    internal void RaiseOnOnPaint(object sender, EventArgs e)
    {
      if (this.onPaint == null)
        return;
      this.onPaint(sender, e);
    }
  }
}
