/*
 * Spins the material's texture around pivot in UV space. The matrix moves pivot to the origin,
 * turns about z by Time.time × rotateSpeed degrees and moves back, and is then sent to
 * _TextureRotation; at 30 degrees per second, 3 s gives 90.
 */
using UnityEngine;

public class planSelection : MonoBehaviour {

	public float rotateSpeed = 30.0f;
	public Vector3 posCentre = new Vector3(1.0f,1.0f,0.0f);
	public Vector2 pivot = new Vector2(0.5f, 0.5f);

	void Update()
	{
		// Rotate around pivot

		Matrix4x4 toOrigin = Matrix4x4.TRS((Vector3)(-pivot), Quaternion.identity, new Vector3(1,1,1));
		Quaternion rot = Quaternion.Euler(0,0,Time.time * rotateSpeed);
		Matrix4x4 rotation = Matrix4x4.TRS(Vector3.zero, rot, new Vector3(1,1,1));
		Matrix4x4 fromOrigin = Matrix4x4.TRS((Vector3)pivot, Quaternion.identity, new Vector3(1,1,1));
		
		GetComponent<Renderer>().material.SetMatrix("_TextureRotation", fromOrigin*rotation*toOrigin);

	}
}
