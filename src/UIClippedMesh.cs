using UnityEngine;

/// <summary>
/// Keeps a 3D preview inside its UI panel's clip area (a costume shown in a shop cell); the
/// renderer here draws nothing, so it holds no state.
/// </summary>
public class UIClippedMesh : MonoBehaviour
{
}
