/*
 * XML model for per-bundle unlock flags: a data root holding a settings list of bundle elements
 * with name and unlocked attributes.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

public class Bundle  
{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("unlocked")]
	public bool unlocked;
}

[XmlRoot("data")]
public class BundleSettingData {

	[XmlArray("settings"), XmlArrayItem("bundle")]
	public List<Bundle> bundles = new List<Bundle>();
}
