/*
 * Holds the shared card material and builds UV rectangles on a texture grid for 26 shuffled card
 * fronts and one back. InitMat must run before front_faces or backFace are read.
 */
using UnityEngine;

public class CardMaterials : MonoBehaviour {
	
	public static CardMaterials thisobj;
	public static Material cardmat;
	
	public static Vector4[] front_faces;
	public static Vector4 backFace;

	void Awake() {
		thisobj = this;
	}

	public static void InitMat(Material mat) {
		cardmat = mat;
		
		float tileWidth = 0.0005f;
		float halftile = tileWidth / 2f;
		
		float x = 1f;
		float y = 0f;
		float addX = -0.25f;
		float addY = 0.125f;
		
		front_faces = new Vector4[26];
		// Each step moves y by 0.125 and wraps to the next row, lowering x by 0.25, after eight
		// columns. The slot after the 26th face becomes backFace.
		for(int j = 0; j < 26; j++) {
			Vector4 face = new Vector4(y + tileWidth, x + addX + halftile, y + addY - tileWidth, x - halftile);
			y += addY;
			if(y > 1-addY/2f) {
				y = 0;
				x += addX;
			}
			
			front_faces[j] = face;
		}
			
		backFace = new Vector4(y + tileWidth, x + addX + halftile, y + addY - tileWidth, x - halftile);
		
		RandomizeCards();
	}
	
	public static void RandomizeCards() {
		var remaining = new System.Collections.Generic.List<Vector4>(front_faces);
		var shuffled = new System.Collections.Generic.List<Vector4>(remaining.Count);
		
		do {
			int randi = Random.Range(0, remaining.Count);
			shuffled.Add(remaining[randi]);
			remaining.RemoveAt(randi);
		} while(remaining.Count > 0);
		front_faces = shuffled.ToArray();
	}
}
