// Stand-in for the XMLParser script: reads XML with System.Xml into Hashtables. A node's child elements are under their tag name as an ArrayList of Hashtables, its attributes under "@name", its text under "_text"; Parse returns the document node.
using System.Collections;
using System.Xml;

public class XMLParser
{
	public Hashtable Parse(string content)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(content);
		return ToTable(document);
	}

	private static Hashtable ToTable(XmlNode node)
	{
		Hashtable table = new Hashtable();
		if (node.Attributes != null)
		{
			foreach (XmlAttribute attribute in node.Attributes)
			{
				table["@" + attribute.Name] = attribute.Value;
			}
		}
		string text = null;
		foreach (XmlNode child in node.ChildNodes)
		{
			if (child.NodeType == XmlNodeType.Element)
			{
				ArrayList list = table[child.Name] as ArrayList;
				if (list == null)
				{
					list = new ArrayList();
					table[child.Name] = list;
				}
				list.Add(ToTable(child));
			}
			else if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA)
			{
				text += child.Value;
			}
		}
		if (text != null)
		{
			table["_text"] = text;
		}
		return table;
	}
}
