// Stand-in for the EMOpenCloseMotion asset-store plug-in: keeps whether its menu is open (the motion itself is art).
using UnityEngine;

public class EMOpenCloseMotion : MonoBehaviour
{
	public bool isOpen;

	public void OpenClose(bool open) => isOpen = open;
}
