/*
 * Shows a native open-file dialog through an OpenFileName structure, then passes the picked path
 * and file title to subscribers of the static OpenEvent. Each filter string is a display name and
 * a pattern list separated by null characters, and the caller chooses which one to pass. After a
 * successful pick, the full path is also written to 23.txt under all_project.btn_path.
 */
using UnityEngine;
using System.IO;
using System.Runtime.InteropServices;
     
public class OpenFile {
	
	public delegate void OnEventHandler(string _file, string _fileName);
	public static event OnEventHandler OpenEvent;

    public GameObject plane;
	public string textureFilter = "图片文件\0*.jpg;*.png\0"; //filter
    public string videoFilter = "视频\0*mp4;*.avi;*.wma\0";
    public string sourceFilter = "音频\0*mp3\0";
    public string modelFilter = "模型\0*obj\0";
    public string xmlFilter = "XML\0*xml\0";
	
	//名字为：GetOpenFile
	//方法作用：从文件夹打开文件的路径。参数_title是标题（选择打开目标文件夹），参数_filter是要选择的文件类型
	public void GetOpenFile(string _filter, string _title)
	{
		OpenFileName ofn = new OpenFileName();
		
		// The structure size must be set from its marshalled layout before the call.
		ofn.structSize = Marshal.SizeOf(ofn);
		
		ofn.filter = _filter;
		
		// This 256-character buffer receives the chosen full path, and maxFile tells the dialog
		// its capacity.
		ofn.file = new string(new char[256]);
		ofn.maxFile = ofn.file.Length;
		
		ofn.fileTitle = new string(new char[64]);
		ofn.maxFileTitle = ofn.fileTitle.Length;
		
		ofn.initialDir = Application.dataPath;//默认路径
		
		ofn.title = _title;//打开窗口标题
		
		ofn.defExt = "JPG";//显示文件的类型
		//注意一下项目不一定要全选 但是0x00000008项不要缺少
		ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;//OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST|OFN_NOCHANGEDIR
		
		// Only a true result raises the event and writes the file; a false result does nothing.
		if (WindowDll.GetOpenFileName(ofn))
		{
			OnOpenChanged(ofn.file ,ofn.fileTitle);
            File.WriteAllText(all_project.btn_path + "23.txt", ofn.file,System.Text.Encoding.UTF8);
			Debug.Log("Selected file with full path: {0}" + ofn.file);
		}
	}
	
	
	private void OnOpenChanged(string _file ,string _fileName)
	{
		// With no subscriber, the selection is dropped after a log line.
		if (OpenEvent != null) 
		{
			OpenEvent(_file ,_fileName);
		}
		else
		{
			Debug.Log ("没有");
		}
	}
}
