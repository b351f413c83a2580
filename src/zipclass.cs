using ICSharpCode.SharpZipLib.Zip;
using System.IO;

/// <summary>
/// Zips a folder with the folder's own name as the first part of every entry, so that
/// UnZipClass.UnZipDirectory(zipFile, parentFolder) restores it.
/// </summary>
public class zipclass
{
    public void ZipDerctory(string folder, string zipFile)
    {
        folder = folder.Replace("\\", "/").TrimEnd('/');
        string root = folder.Substring(0, folder.LastIndexOf('/') + 1);
        using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
        {
            AddFolder(zip, folder, root);
        }
    }

    void AddFolder(ZipOutputStream zip, string folder, string root)
    {
        foreach (string file in Directory.GetFiles(folder))
        {
            // 中文文件名按Unicode写入
            ZipEntry entry = new ZipEntry(file.Replace("\\", "/").Substring(root.Length));
            entry.IsUnicodeText = true;
            zip.PutNextEntry(entry);
            byte[] data = File.ReadAllBytes(file);
            zip.Write(data, 0, data.Length);
        }
        foreach (string dir in Directory.GetDirectories(folder))
            AddFolder(zip, dir.Replace("\\", "/"), root);
    }
}
