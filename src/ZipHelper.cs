/*
 * Packs a directory into a zip beside it and then deletes the directory. It also unpacks zips from
 * an in-memory byte array, keeping entry subfolders, or from a file on disk, flattening entries
 * into the archive's own folder. Both extraction paths send target paths through ResolveEntryPath,
 * which rejects entries that would land outside the base directory.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;//引用SharpZipLib的名称空间
using UnityEngine;

public class ZipHelper : MonoBehaviour
{
    /// <summary>
    /// Streams each entry out of data under filePath. The callback fires once per file entry when
    /// its bytes run out, so three files give three calls and an archive holding only folders gives
    /// none.
    /// </summary>
    public static void UnZip(string filePath, byte[] data, ZipFinishCallback callback)
    {
        using (var memoryStream = new MemoryStream(data))
        using (ZipInputStream zipInStream = new ZipInputStream(memoryStream))
        {
            ZipEntry zipEntry;
            while ((zipEntry = zipInStream.GetNextEntry()) != null)
            {
                //创建指定目录文件夹
                string directoryName = System.IO.Path.GetDirectoryName(zipEntry.Name);
                //真实文件名
                string fileName = System.IO.Path.GetFileName(zipEntry.Name);
                // The directory part is created first so File.Create below has a parent; for entry
                // 'maps/a.txt' this creates filePath/maps.
                if (directoryName.Length > 0)
                {
                    string dirPath = ResolveEntryPath(filePath, directoryName);
                    System.IO.Directory.CreateDirectory(dirPath);
                }
                // Entries ending in a separator have an empty file name and only yield a folder.
                if (fileName != String.Empty)
                {
                    string creatFilePath = ResolveEntryPath(filePath, zipEntry.Name);
                    using (FileStream streamWriter = File.Create(creatFilePath))
                    {
                        int size = 2048;
                        byte[] fileData = new byte[size];
                        while (true)
                        {
                            // Read returns 0 when the current entry ends, not the whole archive,
                            // which ends this file's copy loop.
                            size = zipInStream.Read(fileData, 0, fileData.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(fileData, 0, size);
                                Debug.Log(" ----- ing");
                            }
                            else
                            {
                                Debug.Log(" ----- end");
                                callback();
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    public static void Zip(string path)
    {
        // For path 'Data/Save' the archive is 'Data/Save.zip', placed beside the folder; any
        // existing one is replaced.
        string zipname = path + ".zip";
        if (File.Exists(zipname))
        {
            File.Delete(zipname);
        }
        using (ZipOutputStream ZOS = new ZipOutputStream(File.Create(zipname)))
        {
            ZOS.SetLevel(6);
            Compress(path, ZOS);
            ZOS.Finish();
            ZOS.Close();
        }
        // The source folder is removed only after the archive stream is finished and closed, so an
        // exception while compressing leaves it in place.
        DelectDir(path);
    }

    /// <summary>
    /// All files under source, including those in subfolders, are added, each named by its path
    /// relative to source.
    /// </summary>
    public static void Compress(string source, ZipOutputStream s)
    {
        string[] filenames = Directory.GetFiles(source, "*", SearchOption.AllDirectories);
        foreach (string file in filenames)
        {
            // Strips the source prefix and leading separators, so with source '/a' the file
            // '/a/b/c.txt' becomes 'b/c.txt'.
            string name = file.Substring(source.Length).TrimStart('/', '\\');
            using (FileStream fs = File.OpenRead(file))
            {

                byte[] buffer = new byte[4096];               //缓冲区大小
                Debug.Log("压缩文件名->" + name);
                ZipEntry entry = new ZipEntry(@"\" + name);     //相对位置
                entry.DateTime = System.DateTime.Now;         //时间
                s.PutNextEntry(entry);
                int sourceBytes;
                // Copies in 4096-byte chunks; the last pass writes zero bytes, which adds nothing
                // to the entry.
                do
                {
                    sourceBytes = fs.Read(buffer, 0, buffer.Length);    //读取fs中的数据到缓冲区buffer中
                    s.Write(buffer, 0, sourceBytes);                //将buffer写入s中
                } while (sourceBytes > 0);

            }
        }
    }


    public static void UnZipWithPath(string path)
    {
        // The extraction target is the archive's folder, so 'cache/pack.zip' gives 'cache'. A path
        // without '/' makes LastIndexOf return -1, and Substring then throws.
        string dirpath = path.Substring(0, path.LastIndexOf('/'));

        Debug.Log("dirpath is:" + dirpath);
        ZipEntry theEntry = null;

        ZipInputStream zipStream = null;
        zipStream = new ZipInputStream(File.OpenRead(path));
        while ((theEntry = zipStream.GetNextEntry()) != null)
        {
            Debug.Log("name is:" + theEntry.Name + " zipStream " + zipStream);
            // Each call consumes the current entry's bytes from the shared stream before
            // GetNextEntry advances.
            UnzipFile(theEntry, zipStream, dirpath);
        }
        try
        {
            zipStream.Close();
        }
        catch (Exception ex)
        {
            Debug.Log("UnZip Error");
            throw ex;
        }
        Debug.Log("解压完成：" + path);
    }

    static void UnzipFile(ZipEntry theEntry, ZipInputStream zipStream, string dirPath)
    {
        try
        {
            if (!String.IsNullOrEmpty(theEntry.Name))
            {
                string fileName = dirPath;
                fileName = fileName + "/" + theEntry.Name;
                // Entries whose name ends in '/' are folder markers and are skipped without
                // creating anything.
                if (!IsDirectory(fileName))
                {
                    // Only the last path segment is kept, so 'sub/x.png' is written as
                    // dirPath/x.png, and same-named files from different folders overwrite one
                    // another.
                    string filePath = theEntry.Name.Substring(theEntry.Name.LastIndexOf('/') + 1);
                    filePath = ResolveEntryPath(dirPath, filePath);
                    FileStream streamWriter = null;
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                    streamWriter = File.Create(filePath);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        size =  zipStream.Read(data, 0, data.Length);
                        if (size > 0)
                            streamWriter.Write(data, 0, size);
                        else
                            break;
                    }

                    streamWriter.Close();
                }

            }
        }
        catch (Exception ex)
        {
            throw new Exception();
        }
    }
    

    /// <summary>
    /// Resolves entryName under baseDir, or under the current directory when baseDir is empty. With
    /// base '/data', entry '../x' resolves to '/x', which lacks the '/data/' prefix and throws
    /// IOException.
    /// </summary>
    private static string ResolveEntryPath(string baseDir, string entryName)
    {
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
        string target = Path.GetFullPath(Path.Combine(root, entryName.TrimStart('/', '\\')));
        // The trailing separator stops a sibling such as '/data2' from passing the prefix test for
        // root '/data'.
        string rootPrefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
        if (target != root && !target.StartsWith(rootPrefix, StringComparison.Ordinal))
        {
            throw new IOException("Zip entry is outside the target directory: " + entryName);
        }
        return target;
    }

    static bool IsDirectory(string path)
    {
        if (path[path.Length - 1] == '/')
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 删除文件夹及其内容
    /// </summary>
    /// <param name="srcPath"></param>
    public static void DelectDir(string srcPath)
    {
        try
        {
            Debug.Log("DelectDir1->" + srcPath);
            // A missing folder is not an error; the method just returns.
            if (!Directory.Exists(srcPath))
                return;
            Debug.Log("DelectDir2->" + srcPath);
            DirectoryInfo dir = new DirectoryInfo(srcPath);
            FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
            foreach (FileSystemInfo i in fileinfo)
            {
                if (i is DirectoryInfo)            //判断是否文件夹
                {
                    DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                    subdir.Delete(true);          //删除子目录和文件
                }
                else
                {
                    File.Delete(i.FullName);      //删除指定文件
                }
            }
            // The root can be deleted non-recursively only because every child was removed above.
            Directory.Delete(srcPath);//删除根目录
        }
        catch (Exception e)
        {
            throw;
        }
    }
}
