using UnityEngine;

public class mouvementContextuel : MonoBehaviour {
	/// <summary>
	/// Keeps the dragged element 60 units below the pointer.
	/// </summary>
	Vector3 decallage = new Vector3(0f,-60f,0f);
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onDrag(){

		transform.position = Input.mousePosition + decallage;


	}
}
