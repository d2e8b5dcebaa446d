// Stand-in for the TELTATRO.Messaging.Core workflow types (not served by any registry here):
// a saga is a list of numbered tasks, each with a name and a dictionary of parameter values.
using TELTATRO.Communication.Contracts;
using TELTATRO.Messaging.Core.Workflow.Parameters;

namespace TELTATRO.Messaging.Core.Workflow;

public class Saga
{
    public string SagaID { get; set; }
    public string? TenantCode { get; set; }
    public Guid InstanceID { get; set; }
    public string? NotifyActorID { get; set; }
    public string? CorrelationID { get; set; }
    public string? Description { get; set; }
    public string? CreatedBy { get; set; }
    public List<WorkflowStep> WorkflowSpecification { get; set; } = [];
}

public class WorkflowStep
{
    public int TaskNumber { get; set; }
    public WorkflowTask WorkflowTask { get; set; }
    public WorkflowTask? CompensatingTask { get; set; }
}

public class WorkflowTask
{
    public string TaskName { get; set; }
    public Dictionary<string, object> Parameters { get; set; } = [];
}

public class SagaBuilder
{
    private Saga _saga;

    public SagaBuilder CreateSaga(string sagaID, string? tenantCode, string? notifyActorID = null, string? correlationID = null, string? description = null, string? createdBy = null)
    {
        _saga = new Saga
        {
            SagaID = sagaID,
            TenantCode = tenantCode,
            InstanceID = Guid.NewGuid(),
            NotifyActorID = notifyActorID,
            CorrelationID = correlationID,
            Description = description,
            CreatedBy = createdBy,
        };
        return this;
    }

    public SagaBuilder AddSendSMSTask(SMSTaskParameters parameters) => AddTask("SendSMS", parameters);

    public SagaBuilder AddBuildDocumentAndSendSMSTask(BuildAndSendSMS parameters) => AddTask("BuildDocumentAndSendSMS", parameters);

    public SagaBuilder AddBuildDocumentAndSendEmailTask(BuildDocumentAndSendEmailTaskParameters parameters) => AddTask("BuildDocumentAndSendEmail", parameters);

    /// <summary>
    /// Appends a task whose parameters are the public properties of the given object, plus the
    /// saga's InstanceID and the task's number.
    /// </summary>
    public SagaBuilder AddTask(string taskName, object parameters)
    {
        if (_saga is null)
            throw new InvalidOperationException("CreateSaga must be called before a task is added");

        var values = parameters.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(parameters)!);
        values["SagaInstanceID"] = _saga.InstanceID;
        values["TaskNumber"] = _saga.WorkflowSpecification.Count + 1;

        _saga.WorkflowSpecification.Add(new WorkflowStep
        {
            TaskNumber = _saga.WorkflowSpecification.Count + 1,
            WorkflowTask = new WorkflowTask { TaskName = taskName, Parameters = values },
        });
        return this;
    }

    public Saga Build() => _saga ?? throw new InvalidOperationException("CreateSaga must be called before Build");
}
