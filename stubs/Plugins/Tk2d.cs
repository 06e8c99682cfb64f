// Plain stand-in for the 2D Toolkit plugin: sprites and text meshes hold their colour and text.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}
