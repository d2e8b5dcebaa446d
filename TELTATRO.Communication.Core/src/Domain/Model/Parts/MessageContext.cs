namespace TELTATRO.Communication.Core.Domain.Model.Parts;

/// <summary>
/// The context of this message. Which party is this for?
/// </summary>
public class MessageContext
{
    public string Name { get; set; }

    public string Identifier { get; set; }

    public string FriendlyIdentifier { get; set; }

    public string TemplateName { get; set; }

    public string Group { get; set; }
}
