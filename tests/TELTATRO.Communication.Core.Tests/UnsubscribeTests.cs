/*
 * Runs an unsubscribe command through the application's dispatcher against an in-memory
 * repository. The first send adds one suppress-list row; the same command sent again adds none and
 * logs a notice.
 */
using Microsoft.Extensions.DependencyInjection;
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Core.Domain.Commands;
using TELTATRO.Communication.Core.Repositories;
using TELTATRO.CQRS.Core.EventStore;

namespace TELTATRO.Communication.Core.Tests;

public class UnsubscribeTests
{
    [Fact]
    public async Task UnsubscribeCommandAddsOneSuppressListRowAndARepeatIsLogged()
    {
        var repository = new InMemorySuppressListRepository();
        var logger = new RecordingErrorLogger();
        var services = new ServiceCollection()
            .AddSingleton<ISuppressListRepository>(repository)
            .AddSingleton<IErrorLogger>(logger)
            .BuildServiceProvider();
        // Setup fills the static Application.Dispatcher that the test then calls, so that
        // dispatcher is state shared with any other test that sets it up.
        new Application().Setup(new InMemoryEventStore(), logger, services, [AboutMe.Assembly]);

        var command = new UnsubscribeContact { AggregateID = Guid.NewGuid(), Email = "jo@example.com", Reason = "Other", CampaignID = "7", ContactListID = "9" };
        await Application.Dispatcher.SendCommandAsync(command);

        var row = Assert.Single(repository.Rows);
        // The row copies the command's fields, with provider type Email and not archived.
        Assert.Equal(("jo@example.com", "Email", "7", "9", "Other", false), (row.Email, row.ProviderType, row.CampaignID, row.ContactListID, row.Reason, row.IsArchived));
        Assert.Empty(logger.Entries);

        await Application.Dispatcher.SendCommandAsync(command);

        Assert.Single(repository.Rows);
        Assert.Equal(["You have already unsubscribed."], logger.Entries);
    }
}
