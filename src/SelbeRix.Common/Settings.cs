/*
 * Reads and writes single text values in an XML file in the application's base directory, by
 * default sys.xml, which is copied from default.xml whenever it is missing. The whole document is
 * loaded once at construction, and getters read that in-memory copy. Each setter changes one node
 * and immediately saves the whole document to the same file. Nodes are found either by an XPath
 * relative to the root element or by tag name plus a zero-based index.
 */
using System;
using System.Xml;
using System.IO;

namespace SelbeRix.Common
{
    public class Settings
    {
        private XmlDocument m_xmlDoc;
        private string filePath;
        public Settings()
        {
            filePath = AppDomain.CurrentDomain.BaseDirectory + "sys.xml";
            if (!File.Exists(filePath))
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "default.xml", filePath);
            //xml文件类
            m_xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external entities or DTDs that the file refers
            // to.
            m_xmlDoc.XmlResolver = null;
            m_xmlDoc.Load(filePath);
        }
        public Settings(string fileName)
        {
            // fileName is relative to the base directory. A missing file is still seeded from
            // default.xml.
            filePath = AppDomain.CurrentDomain.BaseDirectory + fileName;
            if (!File.Exists(filePath))
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "default.xml", filePath);
            //xml文件类
            m_xmlDoc = new XmlDocument();
            m_xmlDoc.XmlResolver = null;
            m_xmlDoc.Load(filePath);
        }


        /// <summary>
        /// 获取结点内容
        /// </summary>
        /// <param name="sNodeName">结点名</param>
        /// <returns>结点内容</returns>
        public String GetNodeValue(String sNodeName)
        {
            //读取
            //获得根节点引用
            XmlElement xmlElement = m_xmlDoc.DocumentElement;

            //取得Node对象            
            XmlNode xmlFoundPath = xmlElement.SelectSingleNode(sNodeName);
            //返回该结点的值 

            if ((xmlFoundPath == null) || (xmlFoundPath.FirstChild == null))
                return null;

            // The first child's value is the text of a simple element such as <Name>value</Name>.
            // If the first child is an element, the result is null.
            return xmlFoundPath.FirstChild.Value;
        }

        /// <summary>
        /// 获取Id结点内容
        /// </summary>
        /// <param name="sID">Id结点的内容</param>
        /// <param name="sNodeName">结点名</param>
        /// <returns>结点内容</returns>
        public String GetIdNodeValue(String sID,String sNodeName, String sChildNodeName)
        {
            //读取
            //获得根节点引用
            XmlElement xmlElement = m_xmlDoc.DocumentElement;

            //取得Node对象            
            XmlNodeList xmlFoundPath = xmlElement.GetElementsByTagName(sNodeName);
            //返回该结点的值 
            return xmlFoundPath.Item(Int32.Parse(sID)).SelectSingleNode(sChildNodeName).FirstChild.Value;
        }

        /// <summary>
        /// 设置结点内容
        /// </summary>
        /// <param name="sNodeName">结点名</param>
        /// <param name="sNodeValue">结点内容</param>
        /// <returns></returns>
        public bool SetNodeValue(String sNodeName, String sNodeValue)
        {
            XmlElement xmlElement = m_xmlDoc.DocumentElement;
            XmlNode xmlFoundPath = xmlElement.SelectSingleNode(sNodeName);

            // There is no null check here, so the node must exist and already have a child, or
            // this throws before anything is saved.
            xmlFoundPath.FirstChild.Value = sNodeValue;
            // Each Settings instance keeps its own copy, so this save writes this copy's values
            // over anything another instance saved since this one was loaded.
            m_xmlDoc.Save(filePath);
            // The method returns true whenever no exception was thrown.
            return true;
        }

        /// <summary>
        /// 设置ID的结点内容
        /// </summary>
        /// <param name="sID">Id的内容</param>
        /// <param name="sNodeName">该ID结点下的子结点</param>
        /// <param name="sNodeValue">结点内容</param>
        /// <returns></returns>
        public bool SetIdNodeValue(String sID,String sNodeName, String sNodeValue, String sChildNodeName)
        {
            XmlElement xmlElement = m_xmlDoc.DocumentElement;
            // GetElementsByTagName matches at any depth, in document order, so an sID of "0" picks
            // the first element with that tag.
            XmlNodeList xmlFoundPath = xmlElement.GetElementsByTagName(sNodeName);

            // A non-numeric sID throws FormatException. An index past the end makes Item return
            // null, so the chained access throws. In either case nothing is saved.
            xmlFoundPath.Item(Int32.Parse(sID)).SelectSingleNode(sChildNodeName).FirstChild.Value = sNodeValue;
            m_xmlDoc.Save(filePath);
            return true;
        }

    }
}
