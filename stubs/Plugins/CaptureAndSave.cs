// Stand-in for the CaptureAndSave asset-store plug-in: screenshot.cs only declares a field of it.
using UnityEngine;

namespace CaptureAndSaveLib
{
	public class CaptureAndSave : MonoBehaviour { }
}
