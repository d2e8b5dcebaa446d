namespace TELTATRO.Communication.Core
{
    public class AboutMe
    {
        public static System.Reflection.Assembly Assembly
        {
            get
            {
                return System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(AboutMe)).Assembly;
            }
        }
    }
}
