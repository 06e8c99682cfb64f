/// <summary>
/// Signature of TriggerEventSource's events: the raising source and the trigger's id.
/// </summary>
public delegate void TriggerNoColliderEvent(object sender, int id);
