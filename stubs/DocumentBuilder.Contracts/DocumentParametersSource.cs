// Stand-in for the DocumentBuilder.Contracts library (not served by any registry here):
// only the members this project calls.
namespace DocumentBuilder.Contracts;

/// <summary>
/// What the document builder needs to build one document from a template.
/// </summary>
public class DocumentParametersSource
{
    /// <param name="createMergeFieldValues">True starts with an empty merge-field dictionary.</param>
    public DocumentParametersSource(bool createMergeFieldValues)
    {
        if (createMergeFieldValues)
            MergeFieldValues = new Dictionary<string, object>();
    }

    public string? Group { get; set; }
    public string? TemplateFriendlyID { get; set; }
    public string? DataListGetRecordURL { get; set; }
    public Dictionary<string, object>? MergeFieldValues { get; set; }
}
