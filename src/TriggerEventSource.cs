using UnityEngine;

/// <summary>
/// Turns the mouse messages of its collider into events that carry the trigger's id.
/// </summary>
public class TriggerEventSource : MonoBehaviour {
	public int id;

	public event TriggerNoColliderEvent TriggerMouseButtonUp;
	public event TriggerNoColliderEvent TriggerMouseOver;
	public event TriggerNoColliderEvent TriggerMouseDown;

	void OnMouseUpAsButton() {
		if (TriggerMouseButtonUp != null) TriggerMouseButtonUp(this, id);
	}

	void OnMouseOver() {
		if (TriggerMouseOver != null) TriggerMouseOver(this, id);
	}

	void OnMouseDown() {
		if (TriggerMouseDown != null) TriggerMouseDown(this, id);
	}
}
