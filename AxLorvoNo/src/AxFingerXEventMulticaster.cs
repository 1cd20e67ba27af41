using System;
using System.Runtime.InteropServices;
using LorvoNo;

namespace AxLorvoNo
{
  /// <summary>
  /// The sink that CreateSink advises on the control's IFingerXEvents connection point. Each event
  /// is passed on to the wrapper's RaiseOnOn* method with the wrapper as sender.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  public class AxFingerXEventMulticaster : IFingerXEvents
  {
    private AxFingerX parent;

    public AxFingerXEventMulticaster(AxFingerX parent)
    {
      this.parent = parent;
    }

    public virtual void OnPaint()
    {
      this.parent.RaiseOnOnPaint(this.parent, EventArgs.Empty);
    }

    public virtual void OnActivate()
    {
      this.parent.RaiseOnOnActivate(this.parent, EventArgs.Empty);
    }

    public virtual void OnClick()
    {
      this.parent.RaiseOnOnClick(this.parent, EventArgs.Empty);
    }

    public virtual void OnCreate()
    {
      this.parent.RaiseOnOnCreate(this.parent, EventArgs.Empty);
    }

    public virtual void OnDblClick()
    {
      this.parent.RaiseOnOnDblClick(this.parent, EventArgs.Empty);
    }

    public virtual void OnDestroy()
    {
      this.parent.RaiseOnOnDestroy(this.parent, EventArgs.Empty);
    }

    public virtual void OnDeactivate()
    {
      this.parent.RaiseOnOnDeactivate(this.parent, EventArgs.Empty);
    }

    public virtual void OnMouseLeave()
    {
      this.parent.RaiseOnOnMouseLeave(this.parent, EventArgs.Empty);
    }

    /// <summary>
    /// A subscriber may change e.key; the new value is written back so that the control sees it.
    /// </summary>
    public virtual void OnKeyPress(ref short Key)
    {
      IFingerXEvents_OnKeyPressEvent e = new IFingerXEvents_OnKeyPressEvent(Key);
      this.parent.RaiseOnOnKeyPress(this.parent, e);
      Key = e.key;
    }

    public virtual void OnMouseEnter()
    {
      this.parent.RaiseOnOnMouseEnter(this.parent, EventArgs.Empty);
    }
  }

  public class IFingerXEvents_OnKeyPressEvent
  {
    public short key;

    public IFingerXEvents_OnKeyPressEvent(short key)
    {
      this.key = key;
    }
  }

  /// <summary>
  /// Declared here so that AxFingerX binds to it rather than to LorvoNo's delegate of the same name.
  /// </summary>
  public delegate void IFingerXEvents_OnKeyPressEventHandler(object sender, IFingerXEvents_OnKeyPressEvent e);
}
