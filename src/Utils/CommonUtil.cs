/*
 * Builds the paths of the remote-debug config file, log file and log4net XML, all in a
 * Meta/remotedebug folder under the assembly's original path. Parts are joined with the platform
 * directory separator, so a base A gives A/Meta/remotedebug/config.json on a system that uses '/'.
 */
using System.IO;
using CommPlugin;

namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils
{
    internal sealed class CommonUtil
    {
        private static string GetMetaPath()
        {
            var assemblyOrignalPath = AssemblyUtil.GetAssemblyOrignalPath();
            return string.Join(Path.DirectorySeparatorChar,
                assemblyOrignalPath, "Meta", "remotedebug");
        }

        public static string GetRemoteDebugConfigFilePath()
        {
            return string.Join(Path.DirectorySeparatorChar, GetMetaPath(), "config.json");
        }

        public static string GetRemoteDebugLogsFilePath()
        {
            return string.Join(Path.DirectorySeparatorChar, GetMetaPath(), "analysis.log");
        }

        public static string GetGlobalRemoteDebugLogConfigPath()
        {
            return string.Join(Path.DirectorySeparatorChar, GetMetaPath(), "RemoteDebugLog.xml");
        }
    }
}
