/*
 * An asset, created from the editor's Create menu, that holds an array of page records, each made
 * of a path and a load flag that defaults to true.
 */
using UnityEngine;
using System;

[CreateAssetMenu(fileName = "PagesRecordList", menuName = "Code Strike/Pages Records")]
public class PagesRecordList : ScriptableObject
{
    [Serializable]
    public class PageRecord
    {
        public string path;
        public bool load = true;

        /// <summary>
        /// A record made with this constructor has a null path and load set to true.
        /// </summary>
        public PageRecord() { }

        public PageRecord(string path, bool load)
        {
            this.path = path;
            this.load = load;
        }

        public override string ToString()
        {
            return string.Format("[PageRecord={0}, Load={1}]", path, load);
        }
    }
    
    public PageRecord[] records;

    [ContextMenu("Update all records")]
    public void UpdateAllRecords()
    {
    }
}
