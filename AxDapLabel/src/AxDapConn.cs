/*
 * Wraps an ActiveX control as a Windows Forms AxHost so .NET code can call its methods. AxHost
 * drives the lifecycle: once the control is created it calls AttachInterfaces, which stores the
 * control's interface in ocx, then CreateSink, which hooks the event multicaster to the control's
 * event connection point; DetachSink later closes that hook. Every public method first checks ocx
 * and throws InvalidActiveXStateException while it is null, otherwise passes its arguments
 * straight to the control and returns its result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace AxDapLabel
{
    /// <summary>
    /// The class ID here and the string passed to the base constructor must match, since AxHost
    /// creates the COM object from the constructor string.
    /// </summary>
    [AxHost.ClsidAttribute("{9ec82a99-f2b9-4894-87c1-637785022325}")]
    [DesignTimeVisibleAttribute(true)]
    public class AxDapConn : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds, so calls made before the control exists, or after
        /// a failed cast, raise InvalidActiveXStateException from the guards instead of a
        /// NullReferenceException.
        /// </summary>
        private DapLabel._DapConn ocx = null;
        private AxDapConnEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the event connection opened in CreateSink, which DetachSink disconnects.
        /// </summary>
        private ConnectionPointCookie cookie;

        public AxDapConn()
            : base("9ec82a99-f2b9-4894-87c1-637785022325")
        {
        }

        public virtual bool CloseLight()
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("CloseLight", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.CloseLight();
        }

        /// <summary>
        /// commandTag and rGwNode are passed by reference, so the control can write values back
        /// into the caller's variables alongside the int it returns.
        /// </summary>
        public virtual int LabelReply(short tGwNode, ref string commandTag, ref short rGwNode)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("LabelReply", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.LabelReply(tGwNode, ref commandTag, ref rGwNode);
        }

        public virtual bool SendData2(int childID, short gwNode, bool status)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("SendData2", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.SendData2(childID, gwNode, status);
        }

        public virtual bool ClearDisplay50C(int childID, short gwNode, short dataType, short sound)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("ClearDisplay50C", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.ClearDisplay50C(childID, gwNode, dataType, sound);
        }

        public virtual bool SetLock(int child, short gwNode)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("SetLock", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.SetLock(child, gwNode);
        }

        public virtual bool BUZ_Off(int childID, short gwNode)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("BUZ_Off", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.BUZ_Off(childID, gwNode);
        }

        public virtual bool BUZ_On(int childID, short gwNode)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("BUZ_On", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.BUZ_On(childID, gwNode);
        }

        public virtual bool ParentSendData(int childID, string placeCode, short gwNode, short nColor)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("ParentSendData", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.ParentSendData(childID, placeCode, gwNode, nColor);
        }

        public virtual bool SendData(int childID, string placeCode, short gwNode, short nColor, short dataType, short sound)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("SendData", ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.SendData(childID, placeCode, gwNode, nColor, dataType, sound);
        }

        /// <summary>
        /// status is passed by reference for the control to fill in; this method returns nothing,
        /// so that string is the only result handed back, and the same holds for API_Close,
        /// API_Open and StartConn.
        /// </summary>
        public virtual void CloseConn(short gwNode, ref string status)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("CloseConn", ActiveXInvokeKind.MethodInvoke);
            }
            ocx.CloseConn(gwNode, ref status);
        }

        public virtual void API_Close(ref string status)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("API_Close", ActiveXInvokeKind.MethodInvoke);
            }
            ocx.API_Close(ref status);
        }

        public virtual void API_Open(ref string status)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("API_Open", ActiveXInvokeKind.MethodInvoke);
            }
            ocx.API_Open(ref status);
        }

        public virtual void StartConn(short gwNode, ref string status)
        {
            if (ocx == null)
            {
                throw new InvalidActiveXStateException("StartConn", ActiveXInvokeKind.MethodInvoke);
            }
            ocx.StartConn(gwNode, ref status);
        }

        protected override void CreateSink()
        {
            try
            {
                eventMulticaster = new AxDapConnEventMulticaster(this);
                // Subscribes the multicaster to the control's connection point for the __DapConn
                // event interface; the cookie is kept so the subscription can be disconnected
                // later.
                cookie = new ConnectionPointCookie(ocx, eventMulticaster, typeof(DapLabel.__DapConn));
            }
            catch (Exception ex)
            {
                // Debug.Fail only acts in debug builds and the exception is swallowed, so the
                // control still loads, just without its events connected.
                Debug.Fail("Couldn't create sink for event DapLabel.__DapConn: " + ex.ToString());
            }
        }

        protected override void DetachSink()
        {
            try
            {
                cookie.Disconnect();
            }
            catch (Exception ex)
            {
                Debug.Fail("Couldn't detach sink for event DapLabel.__DapConn: " + ex.ToString());
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // If the object from GetOcx does not implement _DapConn, the cast throws, the
                // error is reported and ocx stays null.
                ocx = (DapLabel._DapConn)GetOcx();
            }
            catch (Exception ex)
            {
                Debug.Fail("Couldn't get interface DapLabel._DapConn: " + ex.ToString());
            }
        }
    }

    /// <summary>
    /// Passed to the control's connection point as the event sink, and keeps a reference to the
    /// wrapper that created it.
    /// </summary>
    public class AxDapConnEventMulticaster : DapLabel.__DapConn
    {
        private AxDapConn parent;

        public AxDapConnEventMulticaster(AxDapConn parent)
        {
            this.parent = parent;
        }
    }
}
