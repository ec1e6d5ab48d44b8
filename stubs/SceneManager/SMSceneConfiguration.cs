// Replacement for the scene-manager add-on's configuration: the screens and the ordered levels, read from an XML text asset.
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class SMSceneConfiguration
{
	public string name = "";
	public string firstScreen = "";
	public string firstLevel = "";
	public string[] screens = new string[0];
	public string[] levels = new string[0];
}

public static class SMSceneConfigurationLoader
{
	// path: a Resources path to an XML text asset (e.g. "SceneManager/Config1" -> Resources/SceneManager/Config1.xml).
	// A missing or empty asset gives an empty configuration named by the path's last part.
	public static SMSceneConfiguration LoadActiveConfiguration(string path)
	{
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			Debug.LogWarning("SceneManager: no configuration at " + path);
			return new SMSceneConfiguration { name = path.Substring(path.LastIndexOf('/') + 1) };
		}
		using (StringReader reader = new StringReader(asset.text))
		{
			return (SMSceneConfiguration)new XmlSerializer(typeof(SMSceneConfiguration)).Deserialize(reader);
		}
	}
}
