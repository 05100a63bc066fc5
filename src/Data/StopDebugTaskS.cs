/*
 * Protobuf contract with a Pid as field 1 and a service id as field 2, both required ints that are
 * written even when 0; DebugTaskStatusS has the same layout.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //停止调试
    [ProtoBuf.ProtoContract]
    public class StopDebugTaskS : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public int Pid { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public int servicesId { get; set; }
    }
}
