/*
 * Converts protobuf-net message objects to byte arrays and back; DeSerialize swallows parse errors
 * and returns default(T), which is null for message classes.
 */
using System.IO;
using ProtoBuf;
using UnityEngine;


public class DefaultMessageIDTypes
{
    public const byte ID_USER_PACKET_ENUM = 100;
}

public class PBuffer
{
    public static byte[] Serialize<T>(T t)
    {
        using (MemoryStream pBuffer = new MemoryStream())
        {
            pBuffer.SetLength(0);
            pBuffer.Seek(0, SeekOrigin.Begin);
            Serializer.Serialize<T>(pBuffer, t);
            return pBuffer.ToArray();
        }
    }

    public static T DeSerialize<T>(byte[] content)
    {
        // A null content throws here, outside the try, rather than returning default.
        MemoryStream pBuffer = new MemoryStream(content, 0, content.Length, false);
        try
        {
            return Serializer.Deserialize<T>(pBuffer);
        }
        catch
        {
            return default(T);
        }
        finally
        {
            pBuffer.Dispose();
        }
    }
}
