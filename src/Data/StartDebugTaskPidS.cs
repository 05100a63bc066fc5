/*
 * Protobuf contract with a client IP and port as string fields 1 and 2 and a target pid as int
 * field 3, all required, so each is written even at its default; StartDebugPidS shares this exact
 * layout.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //按pid开始调试
    [ProtoBuf.ProtoContract]
    public class StartDebugTaskPidS : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public string clientIp { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public string Port { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3, IsRequired = true)]
        public int targetPid { get; set; }
    }
}
