/*
 * Provides thread-safe subscription for fifteen approval-stage events and the helpers that prepare
 * a workflow for sending. Each event keeps its handlers in a private delegate field that changes
 * only through a compare-and-swap loop. SetGMDatetiem and SetPMDatetiem store stage deadlines as
 * date strings. SetPersionID turns a table of people into encoded current and source recipient
 * strings and fills the recipient textbox, and SetReviewIdea records an opinion. ValidateData then
 * checks these shared fields: in auto mode it overwrites the deadlines by splitting the time left
 * until the end date, otherwise it parses the deadlines set earlier, so they must already hold
 * dates.
 */
namespace Workflow
{
    using PurchaseApply;
    using PurchaseApplyObject;
    using System;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using Workflow.UIClass;

    public partial class frmWorkflow : Form, IWfCommunication, TellSecret.TellCommunication, CommonlyMode.CommonlyCommunication, FourWorkFlow.FourInterface
    {
        /// <summary>
        /// Backing delegate for CommGeneralManagerAbolish. It is null while nobody is subscribed,
        /// and every add or remove replaces it as a whole, so a reader never sees a half-built
        /// invocation list.
        /// </summary>
        private EventHandler<CommonlyMode.CommonlyDocument> _commGeneralManagerAbolish;

        /// <summary>
        /// The custom accessors make subscription thread-safe without a lock. Each one builds a new
        /// delegate from a snapshot and publishes it only if the field still holds that snapshot,
        /// retrying otherwise. Each of the fifteen events in this file follows this scheme.
        /// </summary>
        public event EventHandler<CommonlyMode.CommonlyDocument> CommGeneralManagerAbolish
        {
            add
            {
                // One snapshot is taken before the loop. After a failed swap, the loop reuses the
                // value CompareExchange returned instead of reading the field again.
                EventHandler<CommonlyMode.CommonlyDocument> commGeneralManagerAbolish = this._commGeneralManagerAbolish;
                while (true)
                {
                    EventHandler<CommonlyMode.CommonlyDocument> comparand = commGeneralManagerAbolish;
                    // Delegate.Combine returns a new delegate and leaves comparand untouched, so a
                    // failed attempt discards nothing shared. Adding a null value returns
                    // comparand itself, so the swap then just rewrites the same reference.
                    EventHandler<CommonlyMode.CommonlyDocument> left = (EventHandler<CommonlyMode.CommonlyDocument>) Delegate.Combine(comparand, value);
                    // CompareExchange writes left only if the field still equals comparand, and in
                    // either case it returns what the field held. A concurrent add or remove
                    // between the snapshot and this line therefore makes the returned value
                    // differ.
                    commGeneralManagerAbolish = Interlocked.CompareExchange<EventHandler<CommonlyMode.CommonlyDocument>>(ref this._commGeneralManagerAbolish, left, comparand);
                    // Equal means the swap took effect; otherwise another thread changed the field
                    // and the loop recombines against the newer list. For example, if two threads
                    // add A and B at once to an empty field, one publishes A. The other's swap
                    // fails and returns A, so it retries and publishes A+B.
                    if (commGeneralManagerAbolish == comparand)
                    {
                        // The loop is left only once this thread's own delegate is the one
                        // published.
                        return;
                    }
                }
            }
            // Removal uses the same snapshot-and-swap loop, so a handler added concurrently is not
            // lost by this removal.
            remove
            {
                // This is the same single snapshot as in add; each retry works from the value
                // CompareExchange just returned.
                EventHandler<CommonlyMode.CommonlyDocument> commGeneralManagerAbolish = this._commGeneralManagerAbolish;
                while (true)
                {
                    EventHandler<CommonlyMode.CommonlyDocument> comparand = commGeneralManagerAbolish;
                    // Delegate.Remove drops the last occurrence of value from the invocation list.
                    // If value was never added, the result equals comparand. Removing the only
                    // handler yields null, which returns the event to its unsubscribed state.
                    EventHandler<CommonlyMode.CommonlyDocument> left = (EventHandler<CommonlyMode.CommonlyDocument>) Delegate.Remove(comparand, value);
                    commGeneralManagerAbolish = Interlocked.CompareExchange<EventHandler<CommonlyMode.CommonlyDocument>>(ref this._commGeneralManagerAbolish, left, comparand);
                    if (commGeneralManagerAbolish == comparand)
                    {
                        // This is reached once the reduced list has replaced exactly the list it
                        // was computed from.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Backing delegate for CommGeneralManagerRejcetBack; it carries a
        /// CommonlyMode.CommonlyDocument like the abolish event above.
        /// </summary>
        private EventHandler<CommonlyMode.CommonlyDocument> _commGeneralManagerRejcetBack;

        /// <summary>
        /// Same lock-free add/remove pattern, backed by _commGeneralManagerRejcetBack.
        /// </summary>
        public event EventHandler<CommonlyMode.CommonlyDocument> CommGeneralManagerRejcetBack
        {
            add
            {
                EventHandler<CommonlyMode.CommonlyDocument> commGeneralManagerRejcetBack = this._commGeneralManagerRejcetBack;
                while (true)
                {
                    EventHandler<CommonlyMode.CommonlyDocument> comparand = commGeneralManagerRejcetBack;
                    EventHandler<CommonlyMode.CommonlyDocument> left = (EventHandler<CommonlyMode.CommonlyDocument>) Delegate.Combine(comparand, value);
                    commGeneralManagerRejcetBack = Interlocked.CompareExchange<EventHandler<CommonlyMode.CommonlyDocument>>(ref this._commGeneralManagerRejcetBack, left, comparand);
                    if (commGeneralManagerRejcetBack == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<CommonlyMode.CommonlyDocument> commGeneralManagerRejcetBack = this._commGeneralManagerRejcetBack;
                while (true)
                {
                    EventHandler<CommonlyMode.CommonlyDocument> comparand = commGeneralManagerRejcetBack;
                    EventHandler<CommonlyMode.CommonlyDocument> left = (EventHandler<CommonlyMode.CommonlyDocument>) Delegate.Remove(comparand, value);
                    commGeneralManagerRejcetBack = Interlocked.CompareExchange<EventHandler<CommonlyMode.CommonlyDocument>>(ref this._commGeneralManagerRejcetBack, left, comparand);
                    if (commGeneralManagerRejcetBack == comparand)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// This is the first of the thirteen FourWorkFlow.FourDocument events. Each has its own
        /// backing field, so subscribing to one never changes the handlers of another.
        /// </summary>
        private EventHandler<FourWorkFlow.FourDocument> _fourFinancingApprove;

        /// <summary>
        /// Same lock-free pattern, backed by _fourFinancingApprove.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourFinancingApprove
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourFinancingApprove = this._fourFinancingApprove;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourFinancingApprove;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourFinancingApprove = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourFinancingApprove, left, comparand);
                    if (fourFinancingApprove == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourFinancingApprove = this._fourFinancingApprove;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourFinancingApprove;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourFinancingApprove = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourFinancingApprove, left, comparand);
                    if (fourFinancingApprove == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourFinancingReject;

        /// <summary>
        /// Same lock-free pattern, backed by _fourFinancingReject.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourFinancingReject
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourFinancingReject = this._fourFinancingReject;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourFinancingReject;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourFinancingReject = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourFinancingReject, left, comparand);
                    if (fourFinancingReject == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourFinancingReject = this._fourFinancingReject;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourFinancingReject;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourFinancingReject = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourFinancingReject, left, comparand);
                    if (fourFinancingReject == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourGeneralManagerAbolish;

        /// <summary>
        /// Same lock-free pattern, backed by _fourGeneralManagerAbolish.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourGeneralManagerAbolish
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourGeneralManagerAbolish = this._fourGeneralManagerAbolish;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourGeneralManagerAbolish;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourGeneralManagerAbolish = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourGeneralManagerAbolish, left, comparand);
                    if (fourGeneralManagerAbolish == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourGeneralManagerAbolish = this._fourGeneralManagerAbolish;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourGeneralManagerAbolish;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourGeneralManagerAbolish = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourGeneralManagerAbolish, left, comparand);
                    if (fourGeneralManagerAbolish == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourGeneralManagerApprove;

        /// <summary>
        /// Same lock-free pattern, backed by _fourGeneralManagerApprove.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourGeneralManagerApprove
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourGeneralManagerApprove = this._fourGeneralManagerApprove;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourGeneralManagerApprove;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourGeneralManagerApprove = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourGeneralManagerApprove, left, comparand);
                    if (fourGeneralManagerApprove == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourGeneralManagerApprove = this._fourGeneralManagerApprove;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourGeneralManagerApprove;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourGeneralManagerApprove = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourGeneralManagerApprove, left, comparand);
                    if (fourGeneralManagerApprove == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourGeneralManagerReject;

        /// <summary>
        /// Same lock-free pattern, backed by _fourGeneralManagerReject.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourGeneralManagerReject
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourGeneralManagerReject = this._fourGeneralManagerReject;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourGeneralManagerReject;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourGeneralManagerReject = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourGeneralManagerReject, left, comparand);
                    if (fourGeneralManagerReject == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourGeneralManagerReject = this._fourGeneralManagerReject;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourGeneralManagerReject;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourGeneralManagerReject = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourGeneralManagerReject, left, comparand);
                    if (fourGeneralManagerReject == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourProductManageReject;

        /// <summary>
        /// Same lock-free pattern, backed by _fourProductManageReject.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourProductManageReject
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourProductManageReject = this._fourProductManageReject;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourProductManageReject;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourProductManageReject = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourProductManageReject, left, comparand);
                    if (fourProductManageReject == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourProductManageReject = this._fourProductManageReject;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourProductManageReject;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourProductManageReject = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourProductManageReject, left, comparand);
                    if (fourProductManageReject == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourProductManagerAbolish;

        /// <summary>
        /// Same lock-free pattern, backed by _fourProductManagerAbolish.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourProductManagerAbolish
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourProductManagerAbolish = this._fourProductManagerAbolish;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourProductManagerAbolish;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourProductManagerAbolish = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourProductManagerAbolish, left, comparand);
                    if (fourProductManagerAbolish == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourProductManagerAbolish = this._fourProductManagerAbolish;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourProductManagerAbolish;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourProductManagerAbolish = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourProductManagerAbolish, left, comparand);
                    if (fourProductManagerAbolish == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourProductManagerApprove;

        /// <summary>
        /// Same lock-free pattern, backed by _fourProductManagerApprove.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourProductManagerApprove
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourProductManagerApprove = this._fourProductManagerApprove;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourProductManagerApprove;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourProductManagerApprove = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourProductManagerApprove, left, comparand);
                    if (fourProductManagerApprove == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourProductManagerApprove = this._fourProductManagerApprove;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourProductManagerApprove;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourProductManagerApprove = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourProductManagerApprove, left, comparand);
                    if (fourProductManagerApprove == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourSubOfficeSubmit;

        /// <summary>
        /// Same lock-free pattern, backed by _fourSubOfficeSubmit.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourSubOfficeSubmit
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourSubOfficeSubmit = this._fourSubOfficeSubmit;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourSubOfficeSubmit;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourSubOfficeSubmit = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourSubOfficeSubmit, left, comparand);
                    if (fourSubOfficeSubmit == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourSubOfficeSubmit = this._fourSubOfficeSubmit;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourSubOfficeSubmit;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourSubOfficeSubmit = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourSubOfficeSubmit, left, comparand);
                    if (fourSubOfficeSubmit == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourSubOfficeUpdate;

        /// <summary>
        /// Same lock-free pattern, backed by _fourSubOfficeUpdate.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourSubOfficeUpdate
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourSubOfficeUpdate = this._fourSubOfficeUpdate;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourSubOfficeUpdate;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourSubOfficeUpdate = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourSubOfficeUpdate, left, comparand);
                    if (fourSubOfficeUpdate == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourSubOfficeUpdate = this._fourSubOfficeUpdate;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourSubOfficeUpdate;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourSubOfficeUpdate = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourSubOfficeUpdate, left, comparand);
                    if (fourSubOfficeUpdate == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourSubofficeAbolish;

        /// <summary>
        /// Same lock-free pattern, backed by _fourSubofficeAbolish.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourSubofficeAbolish
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourSubofficeAbolish = this._fourSubofficeAbolish;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourSubofficeAbolish;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourSubofficeAbolish = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourSubofficeAbolish, left, comparand);
                    if (fourSubofficeAbolish == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourSubofficeAbolish = this._fourSubofficeAbolish;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourSubofficeAbolish;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourSubofficeAbolish = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourSubofficeAbolish, left, comparand);
                    if (fourSubofficeAbolish == comparand)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Backing field for the general-manager reject-back event of the FourDocument set. Its
        /// type argument is FourWorkFlow.FourDocument, unlike the similarly named
        /// _commGeneralManagerRejcetBack.
        /// </summary>
        private EventHandler<FourWorkFlow.FourDocument> _fourGeneralManagerRejectBack;

        /// <summary>
        /// Same lock-free pattern, backed by _fourGeneralManagerRejectBack.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourGeneralManagerRejectBack
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourGeneralManagerRejectBack = this._fourGeneralManagerRejectBack;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourGeneralManagerRejectBack;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourGeneralManagerRejectBack = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourGeneralManagerRejectBack, left, comparand);
                    if (fourGeneralManagerRejectBack == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourGeneralManagerRejectBack = this._fourGeneralManagerRejectBack;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourGeneralManagerRejectBack;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourGeneralManagerRejectBack = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourGeneralManagerRejectBack, left, comparand);
                    if (fourGeneralManagerRejectBack == comparand)
                    {
                        return;
                    }
                }
            }
        }

        private EventHandler<FourWorkFlow.FourDocument> _fourFinancingRejectBack;

        /// <summary>
        /// Same lock-free pattern, backed by _fourFinancingRejectBack.
        /// </summary>
        public event EventHandler<FourWorkFlow.FourDocument> FourFinancingRejectBack
        {
            add
            {
                EventHandler<FourWorkFlow.FourDocument> fourFinancingRejectBack = this._fourFinancingRejectBack;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourFinancingRejectBack;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Combine(comparand, value);
                    fourFinancingRejectBack = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourFinancingRejectBack, left, comparand);
                    if (fourFinancingRejectBack == comparand)
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventHandler<FourWorkFlow.FourDocument> fourFinancingRejectBack = this._fourFinancingRejectBack;
                while (true)
                {
                    EventHandler<FourWorkFlow.FourDocument> comparand = fourFinancingRejectBack;
                    EventHandler<FourWorkFlow.FourDocument> left = (EventHandler<FourWorkFlow.FourDocument>) Delegate.Remove(comparand, value);
                    fourFinancingRejectBack = Interlocked.CompareExchange<EventHandler<FourWorkFlow.FourDocument>>(ref this._fourFinancingRejectBack, left, comparand);
                    if (fourFinancingRejectBack == comparand)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Stores three stage deadlines as strings, in parameter order: product manager, general
        /// manager, then financing. Each value goes through ToString, so a null argument throws
        /// here. ValidateData later parses some of these strings back with DateTime.Parse, so they
        /// must be text that parses as a date in the current culture.
        /// </summary>
        private void SetGMDatetiem(object param2, object param3, object param4)
        {
            this.cfrmWorkflow_ProductManagerdatetime = param2.ToString();
            this.cfrmWorkflow_GeneralManagerdatetime = param3.ToString();
            this.cfrmWorkflow_Financingdatetime = param4.ToString();
        }

        private void SetPersionID(object o)
        {
            try
            {
                // A null or non-DataTable argument fails here or on the next line and goes to the
                // outer catch.
                DataTable table = (DataTable) o;
                if (table.Rows.Count == 1)
                {
                    try
                    {
                        // The parsed value is discarded; the call only serves as a test. It throws
                        // FormatException, caught below, unless column 6 reads "true" or "false"
                        // ignoring case and surrounding whitespace. A DBNull cell gives empty text
                        // and so takes the catch path.
                        bool.Parse(table.Rows[0][6].ToString());
                        // For example, column 0 "A", column 4 "B" and column 6 "False" give "A_B"
                        // for both the current and the source person, and the textbox shows column
                        // 3 trimmed.
                        this.cfrmWorkflow_CurrentlyPerson = table.Rows[0][0] + "_" + table.Rows[0][4];
                        this.cfrmWorkflow_SourcePerson = table.Rows[0][0] + "_" + table.Rows[0][4];
                        this.textGivePersion.Text = table.Rows[0][3].ToString().Trim();
                    }
                    catch
                    {
                        // When column 6 is not boolean text, its text becomes the current person
                        // directly. The source person keeps the column0_column4 form, and the
                        // recipient text comes from column 7 instead of column 3.
                        this.cfrmWorkflow_CurrentlyPerson = table.Rows[0][6].ToString();
                        this.cfrmWorkflow_SourcePerson = table.Rows[0][0] + "_" + table.Rows[0][4];
                        this.textGivePersion.Text = table.Rows[0][7].ToString().Trim();
                    }
                }
                else
                {
                    // This branch runs for zero rows as well as for many. With zero rows, the
                    // Rows[0] read below throws, so both fields are left as a bare "<@Many>" and
                    // the outer catch handles the error.
                    this.cfrmWorkflow_CurrentlyPerson = "<@Many>";
                    this.cfrmWorkflow_SourcePerson = "<@Many>";
                    // Each row appends one "$"-terminated entry. For example, take a row with "A",
                    // "B", "true" in columns 0, 4, 6 and a second row with "C", "D", "E". The
                    // source becomes "<@Many>A_B$C_D$" and the current becomes "<@Many>A_B$E$".
                    foreach (DataRow row in table.Rows)
                    {
                        try
                        {
                            bool.Parse(row[6].ToString());
                            this.cfrmWorkflow_SourcePerson = this.cfrmWorkflow_SourcePerson + row[0] + "_" + row[4] + "$";
                            this.cfrmWorkflow_CurrentlyPerson = this.cfrmWorkflow_CurrentlyPerson + row[0] + "_" + row[4] + "$";
                        }
                        catch
                        {
                            // The source always uses column0_column4; only the current person
                            // switches to column 6 when that column is not boolean text.
                            this.cfrmWorkflow_SourcePerson = this.cfrmWorkflow_SourcePerson + row[0] + "_" + row[4] + "$";
                            this.cfrmWorkflow_CurrentlyPerson = this.cfrmWorkflow_CurrentlyPerson + row[6] + "$";
                        }
                    }
                    // Shows the first row's column 3 followed by the row count; for example, three
                    // rows display that name with "等3人…". Trim applies to the whole joined text,
                    // so spaces at the end of column 3 stay inside it.
                    this.textGivePersion.Text = (table.Rows[0][3] + "等" + table.Rows.Count + "人…").Trim();
                }
            }
            catch (Exception exception)
            {
                // Logs the failure with the method and class name, login ID and workflow ID. A
                // message longer than 950 characters is cut to its first 950; for example, a
                // 1000-character message keeps characters 0 to 949.
                new WFMonitoringLog { Methods = "函数名:SetPersionID(object o),类名：frmWorkflow,登录人:" + this.cfrmWorkflow_LoginID + "流程编号:" + this.cfrmWorkflow_WorkflowID.ToString(), Exceptions = (exception.Message.Length > 950) ? exception.Message.Substring(0, 950) : exception.Message, Field = exception.Source }.Save();
                // After logging, the exception message is shown in a warning box. The person
                // fields may already have been partly updated before the failure.
                MessageBox.Show(exception.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Sets only the product manager deadline, leaving the general manager and financing
        /// strings as they were. Like SetGMDatetiem, it throws on a null argument.
        /// </summary>
        private void SetPMDatetiem(object param2)
        {
            this.cfrmWorkflow_ProductManagerdatetime = param2.ToString();
        }

        /// <summary>
        /// Records a review opinion and sets cfrmWorkflow_ReviewIdeaISCancel to true with it. The
        /// flag is set first, so if paramIdea is null the flag is already true when ToString
        /// throws.
        /// </summary>
        public void SetReviewIdea(object paramIdea)
        {
            this.cfrmWorkflow_ReviewIdeaISCancel = true;
            this.cfrmWorkflow_ReviewIdea = paramIdea.ToString();
        }

        /// <summary>
        /// Shows a message box and returns false at the first failed check, or returns true when
        /// all checks pass; along the way it may overwrite the three stage-deadline strings. The
        /// checks run in order: remark length, recipient text, time left until dateEndDate, then
        /// per-flow-type deadline rules. Auto mode (cmbdateMode index 0) computes the deadlines and
        /// returns at once, while other modes check deadlines set earlier.
        /// </summary>
        private bool ValidateData()
        {
            // At most 499 characters pass; 500 or more are rejected.
            if (this.textRemark.Text.Length > 499)
            {
                MessageBox.Show("备注信息不能大于500字！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // Text of zero or one character counts as no recipient, so a recipient display must be
            // at least two characters long.
            if ((this.textGivePersion.Text == null) || (this.textGivePersion.Text.Length <= 1))
            {
                MessageBox.Show("请选择送达人！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            DateTime now;
            DateTime time2;
            DateTime time3;
            // Minutes left before the chosen end date. Later branches read DateTime.Now again, so
            // their splits start from a slightly later instant than this span.
            TimeSpan span5 = this.dateEndDate.Value - DateTime.Now;
            // With under 10 minutes left, all deadline computation is skipped. Only a flow with no
            // workflow object, an empty object ID or Role.Null is stopped. A workflow that already
            // has an ID and a role goes to the final return true with its stage deadlines
            // untouched.
            if (span5.TotalMinutes < 10.0)
            {
                // The ID length is read only when the object exists, because || stops at the first
                // true operand.
                if (((this.cfrmWorkflow_WorkflowObject == null) || (this.cfrmWorkflow_WorkflowObject.ID.Length <= 0)) || (this.cfrmWorkflow_Role == Role.Null))
                {
                    MessageBox.Show("对不起，流程结束时间小于10分钟，流程将不能启动！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            else
            {
                // CollecteData has four time slots: three stage deadlines plus the end date.
                if (this.cfrmWorkflow_WorkflowType == FlowType.CollecteData)
                {
                    if (this.cmbdateMode.SelectedIndex == 0)
                    {
                        // now is captured once, so the span and the first deadline share the same
                        // instant.
                        now = DateTime.Now;
                        TimeSpan span2 = this.dateEndDate.Value - now;
                        // Auto mode splits the remaining time into four equal parts. For example,
                        // with the end date 120 minutes away each part is 30 minutes. That puts
                        // the product manager deadline at now+30, general manager at now+60 and
                        // financing at now+90, leaving the last 30 before the end.
                        double num = span2.TotalMinutes/4.0;
                        this.cfrmWorkflow_ProductManagerdatetime = now.AddMinutes(num).ToString();
                        // Each later deadline is built by parsing the previous string back, so it
                        // carries only the precision of the default ToString format in the current
                        // culture; fractional seconds are dropped.
                        this.cfrmWorkflow_GeneralManagerdatetime = DateTime.Parse(this.cfrmWorkflow_ProductManagerdatetime).AddMinutes(num).ToString();
                        this.cfrmWorkflow_Financingdatetime = DateTime.Parse(this.cfrmWorkflow_GeneralManagerdatetime).AddMinutes(num).ToString();
                        // Returns without the manual checks below. With at least 10 minutes left,
                        // each quarter is at least 2.5 minutes, more than the 2-minute gap those
                        // checks demand.
                        return true;
                    }
                    // In manual mode the deadlines must already be set. A string that does not
                    // parse as a date throws FormatException out of this method rather than
                    // returning false.
                    if ((DateTime.Parse(this.cfrmWorkflow_ProductManagerdatetime) - DateTime.Now).TotalMinutes < 2.0)
                    {
                        MessageBox.Show("到第二节点的时间不能小于2分钟！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    // For CollecteData the financing deadline is the last stage, so it must fall
                    // at least 2 minutes before the end date. Passing here falls through the
                    // remaining type checks to return true.
                    if ((this.dateEndDate.Value - DateTime.Parse(this.cfrmWorkflow_Financingdatetime)).TotalMinutes < 2.0)
                    {
                        MessageBox.Show("第四节点审批时间与流程结束时间差小于2分钟！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
                // OneLevel has one intermediate stage. The product manager deadline sits in the
                // middle, the general manager deadline equals the end date, and financing gets the
                // current time.
                if (this.cfrmWorkflow_WorkflowType == FlowType.OneLevel)
                {
                    if (this.cmbdateMode.SelectedIndex == 0)
                    {
                        time2 = DateTime.Now;
                        TimeSpan span6 = this.dateEndDate.Value - time2;
                        // For example, with 60 minutes left the product manager deadline is now+30
                        // and the general manager deadline is the end date itself. With at least
                        // 10 minutes left, each half is at least 5 minutes.
                        double num2 = span6.TotalMinutes/2.0;
                        this.cfrmWorkflow_ProductManagerdatetime = time2.AddMinutes(num2).ToString();
                        this.cfrmWorkflow_GeneralManagerdatetime = this.dateEndDate.Value.ToString();
                        this.cfrmWorkflow_Financingdatetime = DateTime.Now.ToString();
                        return true;
                    }
                    // Manual OneLevel checks only the product manager deadline: it must be at
                    // least 2 minutes from now and at least 2 minutes before the end date. For
                    // example, with the end 10 minutes away, any deadline from now+2 to now+8
                    // passes.
                    if ((DateTime.Parse(this.cfrmWorkflow_ProductManagerdatetime) - DateTime.Now).TotalMinutes < 2.0)
                    {
                        MessageBox.Show("到第二节点的时间不能小于2分钟！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    if ((this.dateEndDate.Value - DateTime.Parse(this.cfrmWorkflow_ProductManagerdatetime)).TotalMinutes < 2.0)
                    {
                        MessageBox.Show("第二节点审批时间与流程结束时间差小于2分钟！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
                // LifeDecide has no mode check and no early return. The product manager deadline
                // is the end date, the other two are the current time, and control goes on to the
                // final return true.
                if (this.cfrmWorkflow_WorkflowType == FlowType.LifeDecide)
                {
                    this.cfrmWorkflow_ProductManagerdatetime = this.dateEndDate.Value.ToString();
                    this.cfrmWorkflow_GeneralManagerdatetime = DateTime.Now.ToString();
                    this.cfrmWorkflow_Financingdatetime = DateTime.Now.ToString();
                }
                // TwoLevel splits the remaining time into three parts for the product manager and
                // general manager deadlines, and financing gets the current time.
                if (this.cfrmWorkflow_WorkflowType == FlowType.TwoLevel)
                {
                    if (this.cmbdateMode.SelectedIndex == 0)
                    {
                        time3 = DateTime.Now;
                        TimeSpan span7 = this.dateEndDate.Value - time3;
                        // For example, 90 minutes left gives parts of 30 minutes: product manager
                        // at now+30, general manager at now+60, and the end at now+90. With at
                        // least 10 minutes left, each third is at least about 3.3 minutes.
                        double num3 = span7.TotalMinutes/3.0;
                        this.cfrmWorkflow_ProductManagerdatetime = time3.AddMinutes(num3).ToString();
                        this.cfrmWorkflow_GeneralManagerdatetime = DateTime.Parse(this.cfrmWorkflow_ProductManagerdatetime).AddMinutes(num3).ToString();
                        this.cfrmWorkflow_Financingdatetime = DateTime.Now.ToString();
                        return true;
                    }
                    if ((DateTime.Parse(this.cfrmWorkflow_ProductManagerdatetime) - DateTime.Now).TotalMinutes < 2.0)
                    {
                        MessageBox.Show("到第二节点的时间不能小于2分钟！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                    // Manual TwoLevel requires the general manager deadline, the last stage here,
                    // to fall at least 2 minutes before the end date.
                    if ((this.dateEndDate.Value - DateTime.Parse(this.cfrmWorkflow_GeneralManagerdatetime)).TotalMinutes < 2.0)
                    {
                        MessageBox.Show("第三节点审批时间与流程结束时间差小于2分钟！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }
            // Reached when no check failed. That covers flow types not matched above, manual-mode
            // flows whose deadlines passed, LifeDecide, and an existing workflow with under 10
            // minutes left.
            return true;
        }
    }
}
