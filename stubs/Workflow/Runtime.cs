// Stands in for Windows Workflow Foundation 3 (System.Workflow.*, not part of mono): the runtime,
// its instances and the SQL persistence service, with the members the module calls. Events are
// delivered synchronously on the raising thread; an instance's wait state lives in the table
// workflow_instances of the module's database, so other windows and later runs find it.
using System.Collections.Generic;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime.Hosting;
using Npgsql;

namespace System.Workflow.ComponentModel
{
    /// <summary>Base of every workflow definition.</summary>
    public abstract class Activity { }
}

namespace System.Workflow.Runtime
{
    public class WorkflowEventArgs : EventArgs
    {
        internal WorkflowEventArgs(WorkflowInstance instance) { WorkflowInstance = instance; }
        public WorkflowInstance WorkflowInstance { get; private set; }
    }

    public class WorkflowInstance
    {
        readonly WorkflowRuntime runtime;
        readonly Type type;

        internal WorkflowInstance(WorkflowRuntime runtime, Guid id, Type type)
        {
            this.runtime = runtime;
            InstanceId = id;
            this.type = type;
        }

        public Guid InstanceId { get; private set; }

        /// <summary>Stores the instance waiting in its initial state.</summary>
        public void Start()
        {
            StateMachineWorkflowActivity def = (StateMachineWorkflowActivity)Activator.CreateInstance(type);
            runtime.Store.Insert(InstanceId, type, def.InitialStateName);
            runtime.Idled(this);
        }

        /// <summary>The state is stored after every step, so unloading has nothing left to do.</summary>
        public bool TryUnload() { return true; }
    }

    public class WorkflowRuntime
    {
        bool started;
        internal SqlWorkflowPersistenceService Store;

        public event EventHandler<WorkflowEventArgs> WorkflowIdled;

        public void AddService(object service)
        {
            if (service is SqlWorkflowPersistenceService)
            {
                if (started) throw new InvalidOperationException("Cannot add a core service after the runtime has started.");
                Store = (SqlWorkflowPersistenceService)service;
            }
            if (service is ExternalDataExchangeService)
                ((ExternalDataExchangeService)service).Runtime = this;
        }

        public void StartRuntime()
        {
            if (Store == null) throw new InvalidOperationException("No persistence service.");
            started = true;
        }

        public WorkflowInstance CreateWorkflow(Type workflowType)
        {
            if (!typeof(StateMachineWorkflowActivity).IsAssignableFrom(workflowType))
                throw new ArgumentException("Type " + workflowType + " is not a workflow.");
            if (!started) StartRuntime();
            return new WorkflowInstance(this, Guid.NewGuid(), workflowType);
        }

        /// <summary>Finds a stored instance; throws for an unknown or finished one.</summary>
        public WorkflowInstance GetWorkflow(Guid instanceId)
        {
            if (instanceId == Guid.Empty) throw new ArgumentException("instanceId");
            if (!started) throw new InvalidOperationException("The workflow runtime has not been started.");
            string type = Store.TypeOf(instanceId);
            if (type == null)
                throw new InvalidOperationException("Workflow with id \"" + instanceId + "\" not found in state persistence store.");
            return new WorkflowInstance(this, instanceId, Type.GetType(type, true));
        }

        internal void Idled(WorkflowInstance instance)
        {
            if (WorkflowIdled != null) WorkflowIdled(this, new WorkflowEventArgs(instance));
        }

        /// <summary>
        /// Hands one interface event to the instance named by the args: refused unless the instance
        /// waits for it; the definition handles it and the instance moves to its next state, all
        /// under a row lock so two deliveries to one instance never interleave.
        /// </summary>
        internal void Deliver(string eventName, ExternalDataEventArgs e)
        {
            try
            {
                using (NpgsqlConnection cn = new NpgsqlConnection(Store.ConnectionString))
                {
                    cn.Open();
                    using (NpgsqlTransaction tx = cn.BeginTransaction())
                    {
                        string type = null, state = null;
                        using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT type_name, state FROM workflow_instances WHERE instance_id = @p0 AND NOT completed FOR UPDATE", cn, tx))
                        {
                            cmd.Parameters.AddWithValue("p0", e.InstanceId);
                            using (NpgsqlDataReader r = cmd.ExecuteReader())
                                if (r.Read()) { type = r.GetString(0); state = r.GetString(1); }
                        }
                        if (type == null)
                            throw new InvalidOperationException("Workflow with id \"" + e.InstanceId + "\" not found in state persistence store.");
                        StateMachineWorkflowActivity def = (StateMachineWorkflowActivity)Activator.CreateInstance(Type.GetType(type, true));
                        string next;
                        if (!def.Transitions.TryGetValue(state + "/" + eventName, out next))
                            throw new InvalidOperationException("Event \"" + eventName + "\" on interface type is not accepted in state \"" + state + "\".");
                        def.Handle(eventName, e);
                        using (NpgsqlCommand cmd = new NpgsqlCommand("UPDATE workflow_instances SET state = @p1, completed = @p2, changed = now() WHERE instance_id = @p0", cn, tx))
                        {
                            cmd.Parameters.AddWithValue("p0", e.InstanceId);
                            cmd.Parameters.AddWithValue("p1", next ?? state);
                            cmd.Parameters.AddWithValue("p2", next == null);
                            cmd.ExecuteNonQuery();
                        }
                        tx.Commit();
                        if (next != null) Idled(new WorkflowInstance(this, e.InstanceId, def.GetType()));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new EventDeliveryFailedException("Event \"" + eventName + "\" could not be delivered to instance \"" + e.InstanceId + "\": " + ex.Message, ex);
            }
        }
    }
}

namespace System.Workflow.Runtime.Hosting
{
    public abstract class WorkflowPersistenceService { }

    /// <summary>Keeps instances in the table workflow_instances of the database named by the connection string.</summary>
    public class SqlWorkflowPersistenceService : WorkflowPersistenceService
    {
        internal readonly string ConnectionString;

        public SqlWorkflowPersistenceService(string connectionString) { ConnectionString = connectionString; }

        internal void Insert(Guid id, Type type, string state)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(ConnectionString))
            {
                cn.Open();
                NpgsqlCommand cmd = new NpgsqlCommand("INSERT INTO workflow_instances (instance_id, type_name, state) VALUES (@p0, @p1, @p2)", cn);
                cmd.Parameters.AddWithValue("p0", id);
                cmd.Parameters.AddWithValue("p1", type.AssemblyQualifiedName);
                cmd.Parameters.AddWithValue("p2", state);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The workflow type of a running instance, null for an unknown or finished one.</summary>
        internal string TypeOf(Guid id)
        {
            using (NpgsqlConnection cn = new NpgsqlConnection(ConnectionString))
            {
                cn.Open();
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT type_name FROM workflow_instances WHERE instance_id = @p0 AND NOT completed", cn);
                cmd.Parameters.AddWithValue("p0", id);
                return cmd.ExecuteScalar() as string;
            }
        }
    }
}
