using System.Xml;
using UnityEngine;

/// <summary>
/// Holds the game's XML settings text and parses it once, on the first request.
/// </summary>
public class LoadingManager : MonoBehaviour
{
	public static LoadingManager instance;

	public string xmlText = string.Empty;

	private XmlDocument xml;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The parsed document, or null while there is no text.
	/// </summary>
	public XmlDocument GetXml()
	{
		if (xml == null && !string.IsNullOrEmpty(xmlText))
		{
			xml = new XmlDocument();
			xml.LoadXml(xmlText);
		}
		return xml;
	}
}
