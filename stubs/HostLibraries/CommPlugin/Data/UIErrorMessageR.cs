// Stand-in for the host's error answer.
namespace CommPlugin.Data
{
    [ProtoBuf.ProtoContract]
    public class UIErrorMessageR
    {
        [ProtoBuf.ProtoMember(1)]
        public int errorCode { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public string errorStr { get; set; }
    }
}
