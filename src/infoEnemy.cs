using UnityEngine;

/// <summary>
/// The UI container under which each enemy hangs its info panel.
/// </summary>
public class infoEnemy : MonoBehaviour {
}
