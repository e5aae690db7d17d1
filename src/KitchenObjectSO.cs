/*
 * Data for one food: its prefab, icon sprite and objectName.
 */
using UnityEngine;

[CreateAssetMenu()]
public class KitchenObjectSO : ScriptableObject {
    public Transform prefab;
    public Sprite sprite;
    public string objectName;
}
