/*
 * Something that holds one kitchen object at a transform; Player implements it.
 */
using UnityEngine;

public interface IKitchenObjectParent {
    Transform GetKitchenObjectFromTransform();
    void SetKitchenObject(KitchenObject kitchenObject);
    KitchenObject GetKitchenObject();
    void ClearKitchenObject();
    bool HaveKitchenObject();
}
