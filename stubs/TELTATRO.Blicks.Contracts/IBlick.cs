// Stand-in for the TELTATRO.Blicks.Contracts plug-in contract (not served by any registry here):
// what a shell calls on each plug-in ("blick") it loads.
using Microsoft.Extensions.DependencyInjection;

namespace TELTATRO.Blicks.Contracts;

public interface IBlick
{
    string Name { get; }
    string Version { get; }
    string Group { get; }

    /// <summary>Registers the plug-in's services in the shell's container.</summary>
    void ConfigureServices(IServiceCollection services);

    /// <summary>The shell's menu entries for the plug-in.</summary>
    IEnumerable<BlickNavItem> GetNavItems();

    /// <summary>The components the shell shows on its dashboard.</summary>
    IEnumerable<BlickWidget> GetWidgets();
}

/// <summary>A menu entry: a link when it has an href, a group when it has children.</summary>
public sealed class BlickNavItem(string title, string? href = null, string? icon = null, IReadOnlyList<BlickNavItem>? children = null)
{
    public string Title => title;
    public string? Href => href;
    public string? Icon => icon;
    public IReadOnlyList<BlickNavItem> Children => children ?? [];
}

/// <summary>A dashboard widget: a title and the component type that renders it.</summary>
public sealed class BlickWidget(string title, Type componentType)
{
    public string Title => title;
    public Type ComponentType => componentType;
}
