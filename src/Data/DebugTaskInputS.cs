/*
 * Protobuf contract with an input line as string field 1, then a service id and a task pid as int
 * fields 2 and 3; being required, both ints are written even when 0.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //调试输入
    [ProtoBuf.ProtoContract]
    public class DebugTaskInputS : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public string inputLine { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public int servicesId { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3, IsRequired = true)]
        public int taskPid { get; set; }
    }
}
