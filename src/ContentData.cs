using UnityEngine;
using System.Xml;

/// <summary>
/// Label texts of the app, read once from Resources/AppContent/labels.xml: one element per key.
/// </summary>
public class ContentData {

    public static XmlDocument xmlData;

    public static void loadData()
    {
        TextAsset doc = Resources.Load("AppContent/labels") as TextAsset;

        xmlData = new XmlDocument();
        xmlData.LoadXml(doc.text);
    }

    public static string getLabelText(string key)
    {
        return xmlData.DocumentElement.SelectSingleNode(key).InnerText;
    }
}
