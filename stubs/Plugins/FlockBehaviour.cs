// Plain stand-in for the butterflies' flocking plugin: while enabled it lets its object wander
// around the point it started from.
using UnityEngine;

public class FlockBehaviour : MonoBehaviour
{
	public float radius = 1.5f;
	public float speed = 1f;
	Vector3 home;
	Vector3 target;

	void Start() {
		home = transform.position;
		target = new Vector3(home.x, 0f, home.z);
	}

	void Update() {
		Vector3 flat = new Vector3(transform.position.x, 0f, transform.position.z);
		if (Vector3.Distance(flat, target) < 0.1f) {
			target = new Vector3(home.x + Random.Range(-radius, radius), 0f, home.z + Random.Range(-radius, radius));
		}
		Vector3 step = Vector3.MoveTowards(flat, target, speed * Time.deltaTime) - flat;
		transform.position += step;
	}
}
