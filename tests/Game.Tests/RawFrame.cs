// The socket's frames as a raw client of the server stand-in writes and reads them: a big-endian
// length, then the gzipped JSON envelope.
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

static class RawFrame
{
	/// <summary>Writes one request with that message id.</summary>
	public static void Write(NetworkStream stream, string action, object payload, string messageId)
	{
		var req = new { action, payload = JsonConvert.SerializeObject(payload), messageId, replyMessageId = "", hash = "", dateline = 0 };
		MemoryStream body = new MemoryStream();
		using (GZipStream gzip = new GZipStream(body, CompressionMode.Compress, true))
		{
			gzip.Write(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(req)));
		}
		byte[] head = new byte[4];
		BinaryPrimitives.WriteInt32BigEndian(head, (int)body.Length);
		stream.Write(head);
		stream.Write(body.ToArray());
	}

	/// <summary>Reads the next frame, a reply or a push.</summary>
	public static JObject Read(NetworkStream stream)
	{
		byte[] head = new byte[4];
		stream.ReadExactly(head);
		byte[] frame = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
		stream.ReadExactly(frame);
		using GZipStream unzip = new GZipStream(new MemoryStream(frame), CompressionMode.Decompress);
		return JObject.Parse(new StreamReader(unzip).ReadToEnd());
	}
}
