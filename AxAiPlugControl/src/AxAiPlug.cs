// AxHost wrapper for the AiPlug ActiveX control. The CLSID is a new one, because the control's
// real one is unknown: replace it (attribute and constructor) before the control can be created.
namespace AxAiPlugControl
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;

    [AxHost.ClsidAttribute("{5ec42298-4642-4511-a95f-4c76a318c852}")]
    [DesignTimeVisibleAttribute(true)]
    public class AxAiPlug : AxHost
    {
        /// <summary>
        /// No interface of the control is called; the control object is only needed to connect the
        /// event sink.
        /// </summary>
        private object ocx;
        private AxAiPlugEventMulticaster eventMulticaster;
        private ConnectionPointCookie cookie;

        public AxAiPlug()
            : base("5ec42298-4642-4511-a95f-4c76a318c852")
        {
        }

        public event __AiPlug_DataArrivalEventHandler DataArrival;

        public event __AiPlug_ErrorRaisedEventHandler ErrorRaised;

        protected override void CreateSink()
        {
            try
            {
                eventMulticaster = new AxAiPlugEventMulticaster(this);
                cookie = new ConnectionPointCookie(ocx, eventMulticaster, typeof(AiPlugControl.__AiPlug));
            }
            catch (Exception ex)
            {
                Debug.Fail("Couldn't create sink for event AiPlugControl.__AiPlug: " + ex.ToString());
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
                Debug.Fail("Couldn't detach sink for event AiPlugControl.__AiPlug: " + ex.ToString());
            }
        }

        protected override void AttachInterfaces()
        {
            ocx = GetOcx();
        }

        internal void RaiseOnDataArrival(object sender, __AiPlug_DataArrivalEvent e)
        {
            if (DataArrival != null)
            {
                DataArrival(sender, e);
            }
        }

        internal void RaiseOnErrorRaised(object sender, __AiPlug_ErrorRaisedEvent e)
        {
            if (ErrorRaised != null)
            {
                ErrorRaised(sender, e);
            }
        }
    }

    public delegate void __AiPlug_DataArrivalEventHandler(object sender, __AiPlug_DataArrivalEvent e);

    public delegate void __AiPlug_ErrorRaisedEventHandler(object sender, __AiPlug_ErrorRaisedEvent e);

    public class __AiPlug_ErrorRaisedEvent
    {
        public int number;
        public string description;

        public __AiPlug_ErrorRaisedEvent(int number, string description)
        {
            this.number = number;
            this.description = description;
        }
    }
}
