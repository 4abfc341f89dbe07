using UnityEngine;

// Script de la caméra 2D (vue de dessus), coupé par Global.afficherDemo3DInserer pendant la démo 3D
public class topCamera : MonoBehaviour
{
}
