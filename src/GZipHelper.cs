using ICSharpCode.SharpZipLib.GZip;
using System.IO;
using System.Text;

public class GZipHelper
{
    public static byte[] CompressString(string rawData)
    {
        MemoryStream ms = new MemoryStream();
        GZipOutputStream compressedzipStream = new GZipOutputStream(ms);      
        byte[] data = Encoding.UTF8.GetBytes(rawData);
        int length = data.Length;
        compressedzipStream.Write(data, 0, data.Length);
        compressedzipStream.Finish();
        compressedzipStream.Close();
        byte[] result = ms.ToArray();        
        return result;
    }

    public static string DecompressString(byte[] data)
    {
        int length = data.Length;
        MemoryStream ms = new MemoryStream(data);      
        GZipInputStream stream = new GZipInputStream(ms);      
        MemoryStream ms2 = new MemoryStream();
        byte[] bytes = new byte[1024];
        while (true)
        {
            int size = stream.Read(bytes, 0, bytes.Length);
            if (size > 0)
            {
                ms2.Write(bytes, 0, size);
            }
            else
            {
                break;
            }
        }
        stream.Close();
        byte[] result = ms2.ToArray();     
        return Encoding.UTF8.GetString(result);
    }
}
