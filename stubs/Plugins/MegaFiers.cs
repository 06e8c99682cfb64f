// Plain stand-in for the MegaFiers mesh-deformation plugin: the card's page mesh (with its cardID),
// the bend modifier and the modifier stack hold their settings; no mesh is deformed.
using UnityEngine;

public class MegaModifyObject : MonoBehaviour
{
	public bool Enabled;
}

public class MegaBend : MonoBehaviour
{
	public Vector3 gizmoPos;
	public Vector3 gizmoRot;
	public float angle;
	public int meshChanges { get; private set; }

	public void MeshChanged() { meshChanges++; }
}

public class MegaMeshPage : MonoBehaviour
{
	public int cardID;
	public bool optimize;
	public int builtCardID { get; private set; }

	public void Rebuild() { builtCardID = cardID; }
}
