/*
 * Protobuf contract pairing a compile command string (field 1) with a path string (field 2); both
 * are required, so protobuf-net writes each even when it holds its default.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //编译命令
    [ProtoBuf.ProtoContract]
    public class CompileCommandS : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public string CompileCommand { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public string Path { get; set; }
    }
}
