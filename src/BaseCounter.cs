/*
 * Base for counters: holds at most one kitchen object placed at the counter-top transform, while
 * subclasses override the two interactions.
 */
using UnityEngine;

public class BaseCounter : MonoBehaviour, IKitchenObjectParent {
    [SerializeField] private Transform counterTopTransform;
    private KitchenObject kitchenObject;

    /// <summary>
    /// Counters that do not override an interaction only log a warning.
    /// </summary>
    public virtual  void InteractE(Player player) {
        Debug.LogWarning("baseCounter.InteractE");
    }

    public virtual  void InteractF(Player player) {
        Debug.LogWarning("baseCounter.InteractF");
    }

    public Transform GetKitchenObjectFromTransform() {
        return counterTopTransform;
    }

    public void SetKitchenObject(KitchenObject kitchenObject) {
        this.kitchenObject = kitchenObject;

        // Only placing an object plays the drop sound; setting null and ClearKitchenObject stay
        // silent.
        if (kitchenObject) {
            AudioManager.Instance.PlaySound_Drop();
        }
    }

    public KitchenObject GetKitchenObject() {
        return kitchenObject;
    }

    public void ClearKitchenObject() {
        kitchenObject = null;
    }

    public bool HaveKitchenObject() {
        return kitchenObject != null;
    }
}
