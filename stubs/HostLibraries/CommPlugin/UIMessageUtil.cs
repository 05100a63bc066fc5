// Stand-in for the host's message packing helpers.
using System.IO;
using CommPlugin.Data;

namespace CommPlugin
{
    public static class UIMessageUtil
    {
        public static byte[] PackRequest(int serviceId, int functionId, int messageId, byte[] data)
        {
            return Serialize(new UIRequest { serviceId = serviceId, functionId = functionId, messageId = messageId, Data = data });
        }

        public static UIResponse PackResponse(UIRequest request, bool isSuccess, byte[] data)
        {
            return new UIResponse
            {
                serviceId = request.serviceId, functionId = request.functionId, messageId = request.messageId,
                Data = data, isSuccess = isSuccess
            };
        }

        public static byte[] PackErrorMessage(int code, string text)
        {
            return Serialize(new UIErrorMessageR { errorCode = code, errorStr = text });
        }

        private static byte[] Serialize<T>(T message)
        {
            var stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, message);
            return stream.ToArray();
        }
    }
}
