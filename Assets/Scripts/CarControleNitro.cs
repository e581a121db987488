using UnityEngine;

/// <summary>
/// The player's nitro. TochScript looks it up on the root object; nothing calls a member of it.
/// </summary>
public class CarControleNitro : MonoBehaviour
{
}
