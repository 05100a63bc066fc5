/*
 * Protobuf contract carrying an MD5 text and a target file path as string fields 1 and 2; both are
 * required, so protobuf-net writes them even when they hold their default.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //校验文件
    [ProtoBuf.ProtoContract]
    public class CheckTargetFileS : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public string Md5sum { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public string targetFile { get; set; }
    }
}
