/*
 * Wraps protobuf-net to turn a message into a byte array and back, and hashes a file with MD5 into
 * a 32-character lowercase hex string.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace BRIVONOR.Toolchain.Extension.Services.RemoteDebug.Utils
{
    public static class DataUtil
    {
        public static byte[] ProtoBufSerialize<T>(T message)
        {
            var stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, message);
            return stream.ToArray();
        }

        public static T ProtoBufDeserialize<T>(byte[] data)
        {
            // Reads the whole array as one message with no length prefix, so it fits the output of
            // ProtoBufSerialize, not framed stream data.
            return ProtoBuf.Serializer.Deserialize<T>(new ReadOnlyMemory<byte>(data));
        }

        public static string GetMD5HashFromFile(string path)
        {
            using var file = File.OpenRead(path);
            return Convert.ToHexStringLower(MD5.HashData(file));
        }
    }
}
