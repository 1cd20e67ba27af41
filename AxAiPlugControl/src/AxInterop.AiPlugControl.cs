/*
 * Turns the control's COM event callbacks into wrapper events: each callback's arguments are
 * wrapped in an event object and passed to the parent's raise method.
 */
namespace AxAiPlugControl 
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class __AiPlug_DataArrivalEvent
    {        
        
        public string data;
        public __AiPlug_DataArrivalEvent(string data)
        {    
            this.data = data;
        }
    }


    /// <summary>
    /// No class interface is generated, so COM sees only the implemented event interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxAiPlugEventMulticaster : AiPlugControl.__AiPlug
    {
        private AxAiPlug parent;

        public AxAiPlugEventMulticaster(AxAiPlug parent)
        {
            this.parent = parent;
        }

        public virtual void DataArrival(string data)
        {
            __AiPlug_DataArrivalEvent e = new __AiPlug_DataArrivalEvent(data);
            // The parent, not the multicaster, is passed as sender.
            parent.RaiseOnDataArrival(this.parent, e);
        }

        public virtual void ErrorRaised(int number, string description)
        {
            __AiPlug_ErrorRaisedEvent e = new __AiPlug_ErrorRaisedEvent(number, description);
            parent.RaiseOnErrorRaised(this.parent, e);
        }
    }
}
