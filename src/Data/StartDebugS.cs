/*
 * Protobuf contract with five required string fields numbered 1 to 5: local file path, board file
 * path, server IP, port and a parameter string. The port travels as text, so an int such as
 * GlobalConfiguration.ServerPort has to be turned into a string before it is set.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //开始调试
    [ProtoBuf.ProtoContract]
    public class StartDebugS : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public string LocalFilePath { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public string BoardFilePath { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3, IsRequired = true)]
        public string ServerIp { get; set; }

        [ProtoBuf.ProtoMemberAttribute(4, IsRequired = true)]
        public string Port { get; set; }

        [ProtoBuf.ProtoMemberAttribute(5, IsRequired = true)]
        public string ParamerStr { get; set; }
    }
}
