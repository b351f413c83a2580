/*
 * Shows a native save-file dialog pre-filled with a suggested name, then passes the chosen path
 * and title to subscribers of the static OnEvent. If the dialog returns false, nothing is raised.
 */
using UnityEngine;
using System.Runtime.InteropServices;
  
public class SaveFile {
	
	public delegate void OnEventHandler(string _file, string _fileName);
	public static event OnEventHandler OnEvent;
	
    public GameObject plane;
	public string textureFilter = "图片文件\0*.jpg;*.png\0"; //filter
		
	//名字为：GetSaveFile
	//方法作用：选择保存文件的路径。参数_name是默认的文件名
	public void GetSaveFile(string _name)
	{
		SaveFileName ofn = new SaveFileName();
		
		ofn.structSize = Marshal.SizeOf(ofn);

		ofn.filter = "所有文件(*.*)\0*.*\0";
		
		// A name of 256 characters or more is left unpadded, so maxFile becomes its own length.
		ofn.file = _name.PadRight(256, '\0');//用于储存一开始的文件名。那么在点击保存时就直接有模型当前文件名。
		ofn.maxFile = ofn.file.Length;

		// The dialog writes the chosen name here; it must fit in 64 characters.
		ofn.fileTitle = new string(new char[64]);
		
		ofn.maxFileTitle = ofn.fileTitle.Length;
		ofn.initialDir = Application.dataPath;//默认路径
		
		ofn.title = "选择文件夹";//打开窗口标题
		
		//注意一下项目不一定要全选 但是0x00000008项不要缺少
		ofn.flags = 0x00080000 | 0x00000800 | 0x00000200 | 0x00000008;//OFN_EXPLORER|OFN_PATHMUSTEXIST| OFN_ALLOWMULTISELECT|OFN_NOCHANGEDIR
		
		if (WindowSaveDll.GetSaveFileName(ofn))
		{
			OnNumChanged(ofn.file ,ofn.fileTitle);
			Debug.Log("Selected file with full path: {0}" + ofn.file);

		}
	}
	
	
	private void OnNumChanged(string _file ,string _fileName)
	{
		// With no subscriber, the chosen path is dropped after a log line.
		if (OnEvent != null) 
		{
			OnEvent(_file ,_fileName);
		}
		else
		{
			Debug.Log ("没有");
		}
	}
}
