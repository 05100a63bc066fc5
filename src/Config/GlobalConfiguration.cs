/*
 * Holds the board connection settings and reads or writes them as JSON with the default
 * System.Text.Json options, so file keys must match the property names in case.
 */
using System.IO;
using System.Text.Json;

namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Config
{
    public class GlobalConfiguration
    {
        public string ServerIp { get; set; }
        public int ServerPort { get; set; }
        public string UserName { get; set; }
        public string PassWord { get; set; }

        public static GlobalConfiguration Load(string path)
        {
            // Throws if the file is missing or not valid JSON; a property absent from the file
            // keeps its default, null or 0.
            return JsonSerializer.Deserialize<GlobalConfiguration>(File.ReadAllText(path));
        }

        public void Flush(string path)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(this));
        }
    }
}
