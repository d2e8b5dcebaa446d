namespace TELTATRO.Communication.Core.Model
{
    public class TextMessage
    {
        public string TemplateName { get; set; }
        public string ToMobile { get; set; }
        public string Content { get; set; }
        public string PreferredProviderCode { get; set; }
        public string IncludedImageURL { get; set; }
    }
}
