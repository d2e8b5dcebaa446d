using System.Reflection;

namespace TELTATRO.Communication.Core.Plugin;
public interface IPluginLoader
{
    Assembly LoadPlugin(string pluginLocation);
}
