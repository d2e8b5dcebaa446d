/*
 * Builds the process-wide message dispatcher. Setup stores the given assemblies, then creates a
 * single-tenant dispatcher, registers the command handlers found on a new Contact, and scans each
 * stored assembly under the fixed tenant code. The result goes into the static Dispatcher field,
 * so Setup must run before anything reads it, and a second call replaces it.
 */
using System.Collections.Generic;
using System.Reflection;
using TELTATRO.CQRS.Core.CQRS;
using TELTATRO.CQRS.Core.EventStore;
using TELTATRO.Common.Logging;
using System;
using TELTATRO.Communication.Core.Domain.Model;

namespace TELTATRO.Communication.Core;

public class Application
{
    #region Configurables

    const string TenantCode = "TEST";
    public static IMessageDispatcher Dispatcher;

    #endregion

    private ICollection<Assembly> _applicationAssemblies;

    #region Setup
    public void Setup(
        IEventStore eventStore,
        IErrorLogger errorLogger,
        IServiceProvider serviceProvider,
        ICollection<Assembly> applicationAssemblies)
    {
        // Must be assigned before GetNewDispatcherInstance runs, because that method iterates this
        // field; a null collection would throw there.
        _applicationAssemblies = applicationAssemblies;

        Dispatcher = GetNewDispatcherInstance(eventStore, errorLogger, serviceProvider);
    }


    #endregion

    private IMessageDispatcher GetNewDispatcherInstance(IEventStore eventStore, IErrorLogger errorLogger, IServiceProvider serviceProvider)
    {
        var dispatcher = new SingleTenantMessageDispatcher(eventStore, errorLogger, serviceProvider);
        dispatcher.ScanInstanceForCommandHandlers(new Contact());

        foreach (var applicationAssembly in _applicationAssemblies)
        {
            dispatcher.ScanAssembly(applicationAssembly, TenantCode.Trim());
        }

        return dispatcher;
    }
}
