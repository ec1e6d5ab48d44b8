using System;
using System.Xml.Serialization;

/// <summary>
/// One stage of the map, read from Resources/Data/Maps.xml: its chapter and place in it (unlock
/// index from 1), how it is won, the chat shown before it, the gun it recommends and the scene that
/// holds it. PlayerMap is the player's saved result on it, set by GameController.
/// </summary>
[Serializable]
public class GameMapModel
{
	[XmlAttribute]
	public GameMap Map;
	[XmlAttribute]
	public string Chapter;
	[XmlAttribute]
	public int UnLockIndex;
	[XmlAttribute]
	public GameVictoryType VictoryType;
	[XmlAttribute]
	public string RecommendGun;
	[XmlAttribute]
	public string Scene;
	public string Chat;

	/// <summary>
	/// The map's name, also its localization key.
	/// </summary>
	public string ID
	{
		get { return Map.ToString(); }
	}

	[XmlIgnore]
	public PlayerMapModel PlayerMap { get; set; }

	public bool IsInfinity
	{
		get { return VictoryType == GameVictoryType.Infinity; }
	}
}
