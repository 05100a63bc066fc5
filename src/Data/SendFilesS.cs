/*
 * Protobuf contract with one repeated, non-required field of SendFileItem entries; the initializer
 * gives each new instance an empty list, so Files is not null before items are added.
 */
using System.Collections.Generic;

namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //发送文件
    [ProtoBuf.ProtoContract]
    public class SendFilesS : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1)]
        public List<SendFileItem> Files { get; set; } = new List<SendFileItem>();
    }
}
