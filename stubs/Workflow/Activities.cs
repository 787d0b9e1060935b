// Stands in for Windows Workflow Foundation 3 (System.Workflow.Activities, not part of mono): the
// local-service exchange between a host object's interface events and the runtime, and the state
// machine a workflow definition declares.
using System.Collections.Generic;
using System.Reflection;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime;

namespace System.Workflow.Activities
{
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ExternalDataExchangeAttribute : Attribute { }

    [Serializable]
    public class ExternalDataEventArgs : EventArgs
    {
        public ExternalDataEventArgs(Guid instanceId) { InstanceId = instanceId; }
        public Guid InstanceId { get; set; }
        /// <summary>Delivery is synchronous here, so the raise always returns after the instance is idle again.</summary>
        public bool WaitForIdle { get; set; }
    }

    [Serializable]
    public class EventDeliveryFailedException : SystemException
    {
        public EventDeliveryFailedException(string message, Exception inner) : base(message, inner) { }
    }

    public class ExternalDataExchangeService
    {
        internal WorkflowRuntime Runtime;

        /// <summary>
        /// Subscribes to every event of the service's [ExternalDataExchange] interfaces; a raised
        /// event goes to the instance its args name.
        /// </summary>
        public void AddService(object service)
        {
            bool any = false;
            foreach (Type i in service.GetType().GetInterfaces())
            {
                if (i.GetCustomAttributes(typeof(ExternalDataExchangeAttribute), false).Length == 0) continue;
                any = true;
                foreach (EventInfo ev in i.GetEvents())
                {
                    Sink sink = new Sink { Service = this, EventName = ev.Name };
                    ev.AddEventHandler(service, Delegate.CreateDelegate(ev.EventHandlerType, sink, typeof(Sink).GetMethod("Raise")));
                }
            }
            if (!any) throw new InvalidOperationException("Service does not implement an interface with the ExternalDataExchange attribute.");
        }

        class Sink
        {
            public ExternalDataExchangeService Service;
            public string EventName;

            public void Raise(object sender, ExternalDataEventArgs e)
            {
                if (Service.Runtime == null) throw new InvalidOperationException("The service is not added to a runtime.");
                Service.Runtime.Deliver(EventName, e);
            }
        }
    }

    /// <summary>
    /// A workflow made of wait states: each accepts some interface events, handles them and moves
    /// to the next state (null: the workflow completes).
    /// </summary>
    public abstract class StateMachineWorkflowActivity : Activity
    {
        internal readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();

        public string InitialStateName { get; protected set; }

        /// <summary>Declares that <paramref name="state"/> waits for <paramref name="eventName"/>.</summary>
        protected void On(string state, string eventName, string next)
        {
            if (InitialStateName == null) InitialStateName = state;
            Transitions[state + "/" + eventName] = next;
        }

        /// <summary>What the handler of an accepted event does.</summary>
        protected internal abstract void Handle(string eventName, ExternalDataEventArgs e);
    }
}
