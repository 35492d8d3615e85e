/*
 * Singleton component holding a reference to the pad selection object.
 */
using UnityEngine;

public class PadUIInput : MonoSingleton<PadUIInput> {
    [SerializeField]
    private GameObject _padSelector;
}
