using UnityEngine;

/// <summary>
/// No fields or logic; the empty Start and Update do nothing.
/// </summary>
public class fleche : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
