namespace TELTATRO.Communication.UI.Components.BlazorQueryStringHandling;

/// <summary>
/// A parameter which is set based on a query string.
/// If no name is provided the name of the property it is attached to will be used.
/// </summary>
[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public sealed class QueryStringParameterAttribute : Attribute
{
    /// <summary>
    /// Leaves Name null, so the property's own name is used as the key.
    /// </summary>
    public QueryStringParameterAttribute()
    {
    }
    /// <param name="name">The name we will look for in the query string</param>
    public QueryStringParameterAttribute(string name) => Name = name;

    /// <summary>
    /// Null when the parameterless constructor was used.
    /// </summary>
    public string? Name { get; }
}
