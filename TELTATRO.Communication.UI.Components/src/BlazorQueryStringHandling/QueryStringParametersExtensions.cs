using System.ComponentModel;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;

namespace TELTATRO.Communication.UI.Components.BlazorQueryStringHandling;

public static class QueryStringParametersExtensions
{
    /// <summary>
    /// Sets each [QueryStringParameter] property of the component from the current URL's query,
    /// looked up by the attribute's Name, else the property's name. Properties whose key is absent
    /// keep their value.
    /// </summary>
    public static void SetParametersFromQueryString<T>(this T component, NavigationManager? navigationManager) where T : ComponentBase
    {
        if (navigationManager is null)
            return;

        var query = QueryHelpers.ParseQuery(new Uri(navigationManager.Uri).Query);
        foreach (var property in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            var attribute = property.GetCustomAttribute<QueryStringParameterAttribute>();
            if (attribute is null || !query.TryGetValue(attribute.Name ?? property.Name, out var value))
                continue;

            property.SetValue(component, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value.ToString()));
        }
    }
}
