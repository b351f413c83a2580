/*
 * Extracts zip archives to disk with SharpZipLib, streaming each entry through one reusable byte
 * buffer. UnZipFile flattens every entry into a single folder. UnZipDirectory rebuilds the folder
 * structure below the target path and skips entries whose names are rooted, contain a '..' part,
 * or name a .DS_Store file. Both methods walk the entries in order with GetNextEntry and copy the
 * current entry until Read returns zero.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Linq;
using System.IO;
using System.Text;

internal class UnZipClass
{
    /// <summary>
    /// Both methods share this buffer, and its length caps how many bytes each Read may return:
    /// 2048 unless the constructor sets another size.
    /// </summary>
    private byte[] buffer = new byte[2048];

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="bufferSize">缓冲区大小</param>
    public UnZipClass(int bufferSize)
    {
        // A size of zero makes every Read return zero, so each extracted file would be created
        // empty.
        this.buffer = new byte[bufferSize];
    }
    public UnZipClass()
    {
    }
    /// <summary>
    /// Folder parts of entry names are dropped, so entries with the same file name overwrite each
    /// other. unZipFilePath is joined by plain concatenation, so it needs a trailing separator.
    /// </summary>
    public void UnZipFile(string zipFilePath, string unZipFilePath)
    {
        using (ZipInputStream inputStream = new ZipInputStream(File.OpenRead(zipFilePath)))
        {
            ZipEntry entry;
            while ((entry = inputStream.GetNextEntry()) != null)
            {
                // A name ending in a separator, as folder entries do, gives an empty file name and
                // is skipped.
                string fileName = Path.GetFileName(entry.Name);
                if (!String.IsNullOrEmpty(fileName))
                {
                    // An existing file with the same name is overwritten.
                    using (FileStream stream = File.Create(unZipFilePath + fileName))
                    {
                        while (true)
                        {
                            // Read returns bytes of the current entry only, and zero at its end,
                            // which ends the copy for this file.
                            int len = inputStream.Read(buffer, 0, buffer.Length);
                            if (len > 0)
                            {
                                stream.Write(buffer, 0, len);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
    public bool UnZipDirectory(string zipDirectoryPath, string unZipDirectoryPath)
    {
        // Nothing below sets this to false, so the method returns true unless an exception
        // escapes.
        bool result = true;
        
        using (ZipInputStream inputStream = new ZipInputStream(File.OpenRead(zipDirectoryPath)))
        {
            // DefaultCodePage is static library state, so this setting also applies to other zip
            // work in the process.
            ZipConstants.DefaultCodePage = Encoding.GetEncoding("GB2312").CodePage;
            ZipEntry entry;
            while ((entry = inputStream.GetNextEntry()) != null)
            {
                // Rooted names and names with a '..' part are skipped without any error.
                if (!IsRelativeEntryName(entry.Name))
                    continue;
                entry.IsUnicodeText = true;
                string directoryName = Path.GetDirectoryName(entry.Name);
                string fileName = Path.GetFileName(entry.Name);
                // The joined string is empty only when both parts are empty; for target "D:/out/"
                // and entry "img/a.png" this creates "D:/out/img".
                if (!String.IsNullOrEmpty(unZipDirectoryPath + directoryName))
                {
                    Directory.CreateDirectory(unZipDirectoryPath + directoryName);
                }
                if (!String.IsNullOrEmpty(fileName))
                {
                    if (entry.IsDirectory)
                    {//创建文件夹
                        directoryName = Path.GetDirectoryName(unZipDirectoryPath + entry.Name);
                        Directory.CreateDirectory(unZipDirectoryPath + directoryName);
                    }
                    // A .DS_Store entry is skipped only after its folder has already been created
                    // above.
                    if (entry.Name.Contains(".DS_Store"))
                        continue;
                    // The entry name keeps its folders, so the file lands in the folder created
                    // above.
                    using (FileStream stream = File.Create(unZipDirectoryPath + entry.Name))
                    {
                        while (true)
                        {
                            int len = inputStream.Read(buffer, 0, buffer.Length);
                            if (len > 0)
                            {
                                stream.Write(buffer, 0, len);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Checks both slash kinds, so "a/../b" and "/x" fail while "img/a.png" passes.
    /// </summary>
    private static bool IsRelativeEntryName(string name)
    {
        if (String.IsNullOrEmpty(name) || Path.IsPathRooted(name))
            return false;
        foreach (string part in name.Split('/', '\\'))
        {
            if (part == "..")
                return false;
        }
        return true;
    }
}
