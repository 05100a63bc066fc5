// Stand-in for the host's assembly helpers.
using System.IO;
using System.Reflection;

namespace CommPlugin
{
    public static class AssemblyUtil
    {
        public static string GetCurrentVersion()
        {
            return Assembly.GetCallingAssembly().GetName().Version.ToString();
        }

        public static string GetAssemblyOrignalPath()
        {
            return Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
        }
    }
}
