// Stand-in for the Communication REST API server (not available here): an in-memory app on
// 127.0.0.1 answering what the Communication plug-in calls. Emails come from the JSON file that
// the "EmailsFile" setting names; an unsubscribe goes through the core's CQRS path
// (UnsubscribeContact command → Contact → UnsubscribeContactHandler) into an in-memory suppress list.
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using TELTATRO.Common.Logging;
using TELTATRO.Common.SimpleLogging.Console;
using TELTATRO.Communication.Core;
using TELTATRO.Communication.Core.Domain.Commands;
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.Core.Repositories;
using TELTATRO.CQRS.Core.EventStore;

var builder = WebApplication.CreateBuilder(args);
var suppressList = new InMemorySuppressListRepository();
builder.Services.AddSingleton<ISuppressListRepository>(suppressList);
builder.Services.AddSingleton<IErrorLogger, ConsoleErrorLogger>();
var app = builder.Build();

var emailsFile = Path.Combine(app.Environment.ContentRootPath, app.Configuration["EmailsFile"] ?? "emails.json");
var emails = JsonConvert.DeserializeObject<List<EmailMessage>>(File.ReadAllText(emailsFile)) ?? [];
new Application().Setup(new InMemoryEventStore(), app.Services.GetRequiredService<IErrorLogger>(), app.Services, [AboutMe.Assembly]);

app.MapGet("/emails", () => emails);
app.MapGet("/emails/{id:guid}", (Guid id) => emails.FirstOrDefault(e => e._id == id) is { } email ? Results.Ok(email) : Results.NotFound());
app.MapGet("/suppress-lists", () => suppressList.Rows.Values.OrderBy(r => r.Email));
app.MapPost("/suppress-lists/emails", async (AddEmailToSuppressListRequest request) =>
{
    var problems = new List<ValidationResult>();
    if (!Validator.TryValidateObject(request, new ValidationContext(request), problems, validateAllProperties: true))
        return Results.ValidationProblem(problems
            .SelectMany(p => p.MemberNames.Select(member => (member, p.ErrorMessage ?? "Invalid")))
            .GroupBy(p => p.member, p => p.Item2)
            .ToDictionary(g => g.Key, g => g.ToArray()));

    await Application.Dispatcher.SendCommandAsync(new UnsubscribeContact
    {
        AggregateID = Guid.NewGuid(),
        ID = Guid.NewGuid(),
        Email = request.Email,
        Reason = request.Reason,
        CampaignID = request.CampaignID,
        ContactListID = request.ContactListID,
    });
    return Results.Created();
});
app.MapDelete("/suppress-lists/{id:guid}", (Guid id) => suppressList.Rows.TryRemove(id, out _) ? Results.NoContent() : Results.NotFound());

app.Run();

sealed class InMemorySuppressListRepository : ISuppressListRepository
{
    public ConcurrentDictionary<Guid, SuppressList> Rows { get; } = new();

    public Task<IEnumerable<SuppressList>> GetBy(string fieldName, object value)
        => Task.FromResult(Rows.Values.Where(r => Equals(typeof(SuppressList).GetProperty(fieldName)?.GetValue(r), value)).ToList().AsEnumerable());

    public Task Create(SuppressList suppressList)
    {
        suppressList._id = Guid.NewGuid();
        Rows[suppressList._id] = suppressList;
        return Task.CompletedTask;
    }
}
