/*
 * Clones source count times on Start and puts every copy under the same parent as source, so a
 * count of zero or less creates nothing.
 */
using UnityEngine;

public class GenObj : MonoBehaviour {
    public GameObject source;  
    public int count;
  
	void Start () {
        Transform parent = source.transform.parent;

        for (int i = 0; i < count; i++) {
            (Instantiate(source) as GameObject).transform.parent = parent;
        }
	}
	
}
