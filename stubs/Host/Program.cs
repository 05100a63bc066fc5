// Stand-in for the host program: it registers RemoteDebugService, prints each answer, and hands it
// one request a line: "functionId DataTypeName {json}", or the functionId alone when it takes no data.
using System;
using System.IO;
using System.Text.Json;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug;
using BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data;
using CommPlugin;
using CommPlugin.Data;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            IComponentConfig config = new RemoteDebugService();
            config.ComponentRegister(null, out Service service);
            Console.WriteLine($"registered {config.ComponentName} {config.ComponentVersion}");
            service.DataBackEvent = (sender, response) => Console.WriteLine(
                $"answer functionId={response.functionId} isSuccess={response.isSuccess} {Describe(response)}");
            service.Open();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Split(' ', 3);
                var stream = new MemoryStream();
                if (parts.Length == 3)
                {
                    var type = typeof(RemoteDebugService).Assembly.GetType(typeof(StartDebugS).Namespace + "." + parts[1]);
                    ProtoBuf.Serializer.NonGeneric.Serialize(stream, JsonSerializer.Deserialize(parts[2], type));
                }
                service.Request(new UIRequest { functionId = int.Parse(parts[0]), Data = stream.ToArray() });
            }
            service.Close();
        }

        private static string Describe(UIResponse response)
        {
            var type = !response.isSuccess ? typeof(UIErrorMessageR)
                : response.functionId == (int)DebugMessageType.GetDebugConfig ? typeof(GetDebugConfigR)
                : response.functionId == 10 ? typeof(DebugOutputR) : null;
            try
            {
                return JsonSerializer.Serialize(ProtoBuf.Serializer.NonGeneric.Deserialize(type, new MemoryStream(response.Data)));
            }
            catch (Exception)
            {
                return Convert.ToHexString(response.Data ?? Array.Empty<byte>());
            }
        }
    }
}
