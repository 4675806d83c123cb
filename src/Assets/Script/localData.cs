/*
 * Persists user settings in localData.xml under the persistent data path, through a lazily created
 * object that keeps one XmlDocument in memory. loadUserSetting must run first: it loads the file,
 * or recreates it with defaults when it is missing or unreadable, then builds a setInfo and stores
 * it on gameInfo. readData adds any missing setting with its default and saves straight away, so
 * saveUserSetting's writeData later finds every node it needs.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Text;

public class localData {
    /// <summary>
    /// With no resolver, loading the settings file doesn't fetch external DTDs or entities.
    /// </summary>
    XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
    string fileName = Application.persistentDataPath + "/localData.xml";

    private static localData instance = null;
    public static localData getInstance()
    {
        if (instance == null)
        {
            instance = new localData();
        }
        return instance;
    }
    /// <summary>
    /// 读取保存本地数据
    /// </summary>
    public void loadUserSetting()
    {
        // A file that fails to parse is deleted and rebuilt with default values rather than
        // reported.
        if (!File.Exists(fileName))
        {
            createXmlFile(fileName);
        }
        else
        {
            try
            {
                xmlDoc.Load(fileName);
            }
            catch (Exception e)
            {
                File.Delete(fileName);
                createXmlFile(fileName);
            }
        }
        gameInfo.getInstance().SetInfo = readUserSetting();
    }

    private void createXmlFile(string name)
    {
        // Writes 0.5 for both volumes and false for both flags under Data/userSetting. Any
        // exception here is swallowed and leaves the in-memory document as it was built so far.
        try
        {
            FileStream fs = File.Create(name);
            fs.Close();

            xmlDoc.RemoveAll();
            XmlElement rootNode = xmlDoc.CreateElement("Data");
            xmlDoc.AppendChild(rootNode);

            XmlElement node = xmlDoc.CreateElement("userSetting");
            rootNode.AppendChild(node);


            XmlElement child = xmlDoc.CreateElement("gameVolum");
            node.AppendChild(child);
            child.InnerText = "0.5";

            child = xmlDoc.CreateElement("buttonVolum");
            node.AppendChild(child);
            child.InnerText = "0.5";

            child = xmlDoc.CreateElement("isForbidChat");
            node.AppendChild(child);
            child.InnerText = "false";

            child = xmlDoc.CreateElement("isMute");
            node.AppendChild(child);
            child.InnerText = "false";

            xmlDoc.Save(name);
        }
        catch
        {
            return;
        }
    }

    /// <summary>
    /// Looks up "parent/child". When the child is missing, it is appended under the parent with the
    /// default, saved, and the default is returned. For example, a file without isMute gains
    /// &lt;isMute&gt;false&lt;/isMute&gt;.
    /// </summary>
    private string readData(string strNodeName, string strNodeName2, string defaultValue = "")
    {
        string str = string.Empty;

        if (xmlDoc != null)
        {
            StringBuilder strB = new StringBuilder(strNodeName);
            strB.Append("/");
            strB.Append(strNodeName2);
            XmlNode node = xmlDoc.SelectSingleNode(strB.ToString());
            if (node == null)
            {
                XmlElement child = (XmlElement)xmlDoc.SelectSingleNode(strNodeName);
                XmlElement child2 = xmlDoc.CreateElement(strNodeName2);
                child.AppendChild(child2);
                child2.InnerText = defaultValue;
                xmlDoc.Save(fileName);
                str = defaultValue;
            }
            else
            {
                XmlElement childNode = (XmlElement)node;
                str = childNode.InnerText;
            }
        }
        return str;
    }

    /// <summary>
    /// The node must already exist, which loadUserSetting ensures through readData. The file is
    /// saved once per call.
    /// </summary>
    private void writeData(string strNodeName, string strValue)
    {
        if (xmlDoc != null)
        {
            XmlNode node = xmlDoc.SelectSingleNode(strNodeName);
            XmlElement childNode = (XmlElement)node;
            childNode.InnerText = strValue;
            xmlDoc.Save(fileName);
        }
    }

    public void saveUserSetting()
    {
        setInfo info = gameInfo.getInstance().SetInfo;
        // Invariant culture keeps the decimal point stable across locales, matching the invariant
        // parse in readUserSetting.
        writeData("/Data/userSetting/gameVolum", info.GameVolum.ToString(System.Globalization.CultureInfo.InvariantCulture));
        writeData("/Data/userSetting/buttonVolum", info.SoundEffectVolum.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // bool.ToString writes "True" or "False", and bool.Parse reads those back without regard
        // to case.
        writeData("/Data/userSetting/isForbidChat", info.isForbidChat.ToString());
        writeData("/Data/userSetting/isMute", info.isMute.ToString());
    }

    private setInfo readUserSetting()
    {
        // Each setter runs while the object is built, so loading also applies both volumes to the
        // sound manager.
        return new setInfo
        {
            GameVolum = float.Parse(readData("/Data/userSetting", "gameVolum", "0.5"), System.Globalization.CultureInfo.InvariantCulture),
            SoundEffectVolum = float.Parse(readData("/Data/userSetting", "buttonVolum", "0.5"), System.Globalization.CultureInfo.InvariantCulture),
            isForbidChat = bool.Parse(readData("/Data/userSetting", "isForbidChat","false")),
            isMute = bool.Parse(readData("/Data/userSetting", "isMute","false")),
        };
    }
}
