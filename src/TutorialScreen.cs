using UnityEngine;

/// <summary>
/// Marks a level with a tutorial screen; GameManager only reads its presence (3 more coins in the
/// level total).
/// </summary>
[System.Serializable]
public class TutorialScreen : MonoBehaviour {
}
