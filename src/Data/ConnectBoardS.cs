/*
 * Protobuf contract with a server IP, user name and password as required string fields 1 to 3;
 * these are GlobalConfiguration's values minus the port, which has no field here.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //连接开发板
    [ProtoBuf.ProtoContract]
    public class ConnectBoardS : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Keeps fields whose numbers this class does not declare, so decoding and then encoding
        /// passes them through.
        /// </summary>
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public string ServerIp { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2, IsRequired = true)]
        public string UserName { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3, IsRequired = true)]
        public string PassWord { get; set; }
    }
}
