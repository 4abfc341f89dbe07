using UnityEngine;

// Capteur de snap d'un module : le module déplacé s'aligne sur l'axe de son ModuleParent
public class capteurSnap : MonoBehaviour
{
	public objet ModuleParent;
}
