using UnityEngine;

public static class Utilities {

	// the layer a single-layer mask stands for
	public static int GetLayerNumber(LayerMask mask){
		int layer = 0;
		int bits = mask.value;
		while (bits > 1){
			bits >>= 1;
			layer++;
		}
		return layer;
	}
}
