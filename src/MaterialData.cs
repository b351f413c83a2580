/*
 * Holds one material category record: its id and parent id, name, a start and end position, a raw
 * label string and a list of Lable entries. It exposes them through getters and setters and has a
 * method that prints the scalar fields to the Unity console.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialData {

    private long categoryId;//类别ID
    private long parentId;//父类别ID
    private string categoryName;//类别名称
    private int start;//起始位
    private int end;//结束位
    private string lables;//标签

    private List<Lable> lableList;//标签
    public MaterialData() { }

    /// <summary>
    /// The id arrives as an int and is widened into the long field; the label list reference is
    /// stored as passed.
    /// </summary>
    public MaterialData(int _categoryId, long _parentId, string _categoryName,
        int _start, int _end, string _lables, List<Lable> _lableList) {
        categoryId = _categoryId;
        parentId = _parentId;
        categoryName = _categoryName;
        start = _start;
        end = _end;
        lables = _lables;

        lableList = _lableList;
    }

    public List<Lable> LableList {
        get { return lableList; }
        set { lableList = value; }
    }

    public long CategoryId {
        get { return categoryId; }
        set { categoryId = value; }
    }
    
    public long ParentId {
        get { return parentId; }
        set { parentId = value; }
    }

    public string CategoryName {
        get { return categoryName; }
        set { categoryName = value; }
    }

    public int Start {
        get { return start; }
        set { start = value; }
    }

    public int End {
        get { return end; }
        set { end = value; }
    }

    public string Lables {
        get { return lables; }
        set { lables = value; }
    }

    #region Lable Class

    public class Lable {
        private long labelId;
        private string labelName;

        /// <summary>
        /// With this constructor private, code outside Lable cannot create instances with new.
        /// </summary>
        private Lable() { }

        public long LabelId {
            get { return labelId; }
            set { labelId = value; }
        }

        public string LabelName {
            get { return labelName; }
            set { labelName = value; }
        }
    }

    #endregion Lable Class

    /// <summary>
    /// Logs each scalar field on its own line; LableList is not printed.
    /// </summary>
    public void GetData()
    {

        Debug.Log("CategoryId = " + CategoryId);
        Debug.Log("ParentId = " + ParentId);
        Debug.Log("CategoryName = " + CategoryName);
        Debug.Log("Start = " + Start);
        Debug.Log("End = " + End);
        Debug.Log("Lables = " + Lables);
        
    }
    
}
