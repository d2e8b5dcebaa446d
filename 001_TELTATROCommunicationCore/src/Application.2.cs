using System;
using System.Collections.Generic;
using System.Reflection;
using TELTATRO.CQRS.Core.CQRS;
using TELTATRO.CQRS.Core.EventStore;
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Core.Domain.Model;

namespace TELTATRO.Communication.Core
{
    public class Application
    {
        private const string TenantCode = "TEST";
        public static IMessageDispatcher Dispatcher;

        private ICollection<Assembly> _applicationAssemblies;

        public void Setup(IEventStore eventStore,
                          IErrorLogger errorLogger,
                          IServiceProvider serviceProvider,
                          ICollection<Assembly> applicationAssemblies)
        {
            _applicationAssemblies = applicationAssemblies;
            Dispatcher = GetNewDispatcherInstance(eventStore, errorLogger, serviceProvider);
        }

        private IMessageDispatcher GetNewDispatcherInstance(IEventStore eventStore,
                                                            IErrorLogger errorLogger,
                                                            IServiceProvider serviceProvider)
        {
            SingleTenantMessageDispatcher dispatcher;
            dispatcher = new SingleTenantMessageDispatcher(eventStore, errorLogger, serviceProvider);
            dispatcher.ScanInstanceForCommandHandlers(new Contact());
            foreach (Assembly assemblyContainingCommands in _applicationAssemblies)
            {
                dispatcher.ScanAssembly(assemblyContainingCommands, TenantCode.Trim());
            }
            return dispatcher;
        }
    }
}
