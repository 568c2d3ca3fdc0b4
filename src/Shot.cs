using UnityEngine;

// Projectile prefab that weapons and ammo refer to.
public class Shot : MonoBehaviour
{
}
