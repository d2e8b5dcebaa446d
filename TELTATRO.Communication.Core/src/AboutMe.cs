/*
 * Gives static access to the assembly that contains the AboutMe type.
 */
using System.Reflection;

namespace TELTATRO.Communication.Core;

public class AboutMe
{
    public static Assembly Assembly => typeof(AboutMe).GetTypeInfo().Assembly;

}
