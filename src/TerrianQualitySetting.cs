/*
 * Sets the terrain's detail in Awake from the current quality level; higher levels raise basemap
 * distance and resolutions and lower heightmap pixel error.
 */
using UnityEngine;

public class TerrianQualitySetting : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		var terrain = GetComponent<Terrain>();
		// Levels other than 0, 1 or 2 leave the terrain as authored.
		switch(QualitySettings.GetQualityLevel()){
		case 0:
			terrain.basemapDistance = 50;
			terrain.heightmapPixelError = 150;

			terrain.terrainData.SetDetailResolution(256, 8);
			terrain.terrainData.baseMapResolution = 256;
		break;
		case 1:
			terrain.basemapDistance = 100;
			terrain.heightmapPixelError = 75;
			
			terrain.terrainData.SetDetailResolution(512, 12);
			terrain.terrainData.baseMapResolution = 512;
		break;
		case 2:
			terrain.basemapDistance = 200;
			terrain.heightmapPixelError = 10;
			
			terrain.terrainData.SetDetailResolution(1024, 16);
			terrain.terrainData.baseMapResolution = 1024;
		break;
		}
	}

}
