/*
 * Carries the start-debug-task request that BackCheckTargetFile sends to the server. Protobuf tags
 * 1 to 4 hold the client IP, port, target file and parameter string, and each one is required. The
 * extension field holds any unknown tags that protobuf-net reads.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{ 
    //校验命令
    [ProtoBuf.ProtoContract]
    public class StartDebugTaskS : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public string clientIp { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, Name="port", IsRequired = true)]
        public string Port { get; set; }
        
        [ProtoBuf.ProtoMemberAttribute(3, IsRequired = true)]
        public string targetFile { get; set; }
        
        [ProtoBuf.ProtoMemberAttribute(4, Name="parameter", IsRequired = true)]
        public string Parameter { get; set; }
        
    }
}
