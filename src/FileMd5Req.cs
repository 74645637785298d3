using System.Collections.Generic;

/// <summary>
/// The update check's list of the files already on the device.
/// </summary>
public class FileMd5Req
{
    public List<FileMd5> userFileList { get; set; }
}
