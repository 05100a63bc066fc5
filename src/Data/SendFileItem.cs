/*
 * Protobuf contract for one file entry, a local path as field 1 and a board path as field 2, both
 * required; SendFilesS carries a list of these.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //发送的单个文件
    [ProtoBuf.ProtoContract]
    public class SendFileItem : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public string LocalPath { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public string BoardPath { get; set; }
    }
}
