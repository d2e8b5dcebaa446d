/*
 * Internal class with only an empty constructor; it holds no state or behavior.
 */
namespace TELTATRO.Communication.UI.Components
{
    internal class AboutMe
    {
        public AboutMe()
        {
        }
    }
}
