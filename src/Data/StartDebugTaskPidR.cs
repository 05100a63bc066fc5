/*
 * Protobuf contract holding one required int, Pid, as field 1, written even when 0;
 * StartDebugTaskR has the same layout.
 */
namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Data
{
    //按pid开始调试返回
    [ProtoBuf.ProtoContract]
    public class StartDebugTaskPidR : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension __pbn__extensionData;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoBuf.ProtoMemberAttribute(1, IsRequired = true)]
        public int Pid { get; set; }
    }
}
