using UnityEngine;

public class TerrianQualitySetting : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		var tr = GetComponent<Terrain>();
		int q = QualitySettings.GetQualityLevel();
		// Only quality levels 0-2 are handled; any other level leaves the terrain as it is.
		switch(q){
		case 0:
			tr.basemapDistance = 50;
			// A higher pixel error gives a coarser terrain mesh.
			tr.heightmapPixelError = 150;

			tr.terrainData.SetDetailResolution(256, 8);
			tr.terrainData.baseMapResolution = 256;
		break;
		case 1:
			tr.basemapDistance = 100;
			tr.heightmapPixelError = 75;
			
			tr.terrainData.SetDetailResolution(512, 12);
			tr.terrainData.baseMapResolution = 512;
		break;
		case 2:
			tr.basemapDistance = 200;
			tr.heightmapPixelError = 10;
			
			tr.terrainData.SetDetailResolution(1024, 16);
			tr.terrainData.baseMapResolution = 1024;
		break;
		}
	}

}
