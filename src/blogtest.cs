/*
 * Keeps a JSON store with one record per line in newjson.txt under persistentDataPath. On first
 * run it creates the file and seeds the list from oldjson.txt inside the Android package; later
 * runs read the stored file line by line. In both cases the whole list is then written back, one
 * JSON object per line.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;					//用于使用泛型集合
using System.IO;					//用于处理文件的库
using System.Text;

public class blogtest : MonoBehaviour
{
    //所有存储的字段数据
    private List<testJson> jsonList = new List<testJson>();

    // Use this for initialization
    void Start()
    {
        FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "/newjson.txt");
        //检查是否存在存储的txt文件
        if (!fileInfo.Exists)
        {
            //如果不存在存储的txt文件，则创建一个
            StreamWriter w = fileInfo.CreateText();
            w.Close();
            // A jar:file URL addresses a file inside the APK's assets folder, which a plain file
            // path cannot open.
            string path = "jar:file://" + Application.dataPath+ "!/assets/oldjson.txt";
            // 读取JSON文本文件
            WWW www = new WWW(path);
            // 等待读取完成，之前bytes是空的
            while (!www.isDone)
            {
            }
            string jsonString;
            // UTF8是带BOM的文件，Unity自动读取会识别BOM导致乱码，跳过开头的3个字节
            jsonString = Encoding.UTF8.GetString(www.bytes, 3, www.bytes.Length - 3);
            // 逐行输入字段下面的数据
            var jsonLineString = jsonString.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
            foreach (var item in jsonLineString) {
                // 逐行把解析到的内容往一个列表中添加
                jsonList.Add(JsonUtility.FromJson<testJson>(item));
            }
        }
        else
        {
            //如果已存在存储的txt文件
            //则读取它
            StreamReader r = new StreamReader(Application.persistentDataPath + "/newjson.txt");
            string line;
            //逐行阅读，直到编辑文本末尾
            while ((line = r.ReadLine()) != null)
            {
                jsonList.Add(JsonUtility.FromJson<testJson>(line));
            }
            //关闭编辑文本
            r.Close();
        }

        //重新覆盖整个text文件,写入新的数据
        StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/newjson.txt", false, Encoding.UTF8);
        for (int i = 0; i < jsonList.Count; i++)
        {
            writer.WriteLine(JsonUtility.ToJson(jsonList[i]));
        }
        writer.Close();
    }

    //文本存储的内容数据
    private class testJson
    {
        public string Name;
        public testJson(string m_name)
        {
            Name = m_name;
        }
    }

}
