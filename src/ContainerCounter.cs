/*
 * Hands a new object of its configured type to an empty-handed player and raises an event so
 * visuals can react.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ContainerCounter : BaseCounter {
    [SerializeField] private KitchenObjectSO kitchenObjectSO;

    

    public override void InteractE(Player player) {
        Debug.Log("Interact with " + transform.name);
        //protect containers
        if (!player.HaveKitchenObject()) {
            // The new object is first parented under the counter top at zero offset, then handed
            // to the player.
            Transform kitchenObjectTransform =
                Instantiate(kitchenObjectSO.prefab, GetKitchenObjectFromTransform());
            kitchenObjectTransform.localPosition = Vector3.zero;
            
            var kitchenObject = kitchenObjectTransform.GetComponent<KitchenObject>();
            // Fires on every spawn, so listeners react once per item taken.
            OnPlayerGetKitchenObject?.Invoke(this,EventArgs.Empty);
            kitchenObject.SetKitchenObjectParent(player);
           
            ClearKitchenObject();
        } else
            Debug.Log("Cant Get Object When Holding Something!");
    }
    
    
    
    public event EventHandler OnPlayerGetKitchenObject;
}
