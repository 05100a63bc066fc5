// Stand-in for the host's request envelope.
namespace CommPlugin.Data
{
    [ProtoBuf.ProtoContract]
    public class UIRequest
    {
        [ProtoBuf.ProtoMember(1)]
        public int serviceId { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public int functionId { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public int messageId { get; set; }

        [ProtoBuf.ProtoMember(4)]
        public byte[] Data { get; set; }
    }
}
