using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CommOp.Data
{
    /// <summary>
    /// An ordered list of BaseData items: a send list page (.sds), the received list (.rds) or
    /// the items of a saved panel list.
    /// </summary>
    [Serializable]
    public class BaseList
    {
        private ArrayList mItems = new ArrayList();

        public BaseData GetItem(int index)
        {
            return (BaseData)mItems[index];
        }

        public int GetItemCount()
        {
            return mItems.Count;
        }

        public void AppendItem(BaseData data)
        {
            mItems.Add(data);
        }

        public void InsertItem(int index, BaseData data)
        {
            mItems.Insert(index, data);
        }

        public void DeleteItem(int index)
        {
            mItems.RemoveAt(index);
        }

        public void ReplaceItem(int index, BaseData data)
        {
            mItems[index] = data;
        }

        public void Clear()
        {
            mItems.Clear();
        }

        public BaseList Copy()
        {
            BaseList list = new BaseList();
            foreach (BaseData data in mItems)
                list.AppendItem(data.Copy());
            return list;
        }

        public void SaveToFile(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create))
                new BinaryFormatter().Serialize(fs, this);
        }

        /// <summary>
        /// Replaces the items with a file's: .txt, .hex and .dec hold one Text, Hex or Dec item a
        /// line; any other file is a saved list. False when the file cannot be read.
        /// </summary>
        public bool LoadFromFile(string path)
        {
            try
            {
                string ext = Path.GetExtension(path).ToLowerInvariant();
                if (ext == ".txt" || ext == ".hex" || ext == ".dec")
                {
                    emViewFormat format = ext == ".txt" ? emViewFormat.Text : ext == ".hex" ? emViewFormat.Hex : emViewFormat.Dec;
                    ArrayList items = new ArrayList();
                    foreach (string line in File.ReadAllLines(path))
                    {
                        if (line.Trim().Length == 0)
                            continue;
                        CommonData data = new CommonData();
                        data.Format = format;
                        data.Content = CommonData.GetBytes(line, format, "");
                        data.Name = "Item" + (items.Count + 1);
                        items.Add(data);
                    }
                    mItems = items;
                }
                else
                {
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                        mItems = ((BaseList)new BinaryFormatter().Deserialize(fs)).mItems;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
