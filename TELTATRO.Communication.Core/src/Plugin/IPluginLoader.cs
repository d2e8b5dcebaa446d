/*
 * Loads an assembly from a given plugin location and returns it.
 */
using System.Reflection;

namespace TELTATRO.Communication.Core.Plugin;
public interface IPluginLoader
{
    Assembly LoadPlugin(string pluginLocation);
}
