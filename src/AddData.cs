using System.Collections.Generic;

namespace tarsier.comm
{
    /// <summary>
    /// One entry of Data/addData.txt (read and written by LitJson): an action of the add menu.
    /// </summary>
    public class AddData
    {
        public string name;
        public int value;
        //子菜单
        public List<AddData> addDataList;
        //左节点 / 右节点
        public bool Left;
        public bool Right;
    }
}
