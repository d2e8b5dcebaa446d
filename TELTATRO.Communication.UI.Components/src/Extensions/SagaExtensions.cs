/*
 * Rebinds a saga to a new instance ID by replacing the old ID in every task and compensating-task
 * parameter, stored as a Guid or its default string form, then mutates and returns the same saga.
 */
using TELTATRO.Messaging.Core.Workflow;

namespace TELTATRO.Communication.UI.Components.Extensions
{
    public static class SagaExtensions
    {
        public static Saga WithInstanceID(this Saga saga, Guid instanceID)
        {
            var oldInstanceID = saga.InstanceID;

            // Tasks without parameters, or missing tasks, give null dictionaries, which are
            // skipped.
            foreach (var row in saga.WorkflowSpecification.SelectMany(q => new IDictionary<string, object>[] { q.WorkflowTask?.Parameters, q.CompensatingTask?.Parameters })
                                                          .Where(q => q != null))
            {
                // Keys are copied first because values are replaced during iteration.
                foreach (var key in row.Keys.ToList())
                {
                    if (row[key] is Guid value && value == oldInstanceID)
                    {
                        row[key] = instanceID;
                        continue;
                    }

                    // Only strings exactly matching the default lowercase hyphenated Guid format
                    // are replaced.
                    if (row[key] is string stringValue && stringValue == oldInstanceID.ToString())
                    {
                        row[key] = instanceID.ToString();
                    }
                }
            }

            saga.InstanceID = instanceID;
            return saga;
        }
    }
}
