namespace TELTATRO.Communication.Core.Domain.Model.Parts;

public class MessageContext
{
    public string Name { get; set; }

    public string Identifier { get; set; }

    public string FriendlyIdentifier { get; set; }

    public string TemplateName { get; set; }

    public string Group { get; set; }
}
