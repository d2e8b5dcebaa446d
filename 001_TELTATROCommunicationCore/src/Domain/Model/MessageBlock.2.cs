namespace TELTATRO.Communication.Core.Domain.Model
{
    public class MessageBlock
    {
        public string TemplateName { get; set; }
    }
}
