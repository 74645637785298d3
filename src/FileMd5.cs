/// <summary>
/// One local asset file in the update check's list: its name and the MD5 of its bytes.
/// </summary>
public class FileMd5
{
    public string name { get; set; }
    public string md5 { get; set; }
}
