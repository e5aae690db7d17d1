/*
 * Lets the player put an item down or pick it up on a plain counter, or combine a plate with an
 * ingredient when both sides hold something.
 */
using UnityEngine;

public class ClearCounter : BaseCounter {
    
    public override void InteractE(Player player) {
        
        KitchenObject kitchenObject = GetKitchenObject();
        if (player.HaveKitchenObject() && kitchenObject == null) {
            kitchenObject = player.GetKitchenObject();
            kitchenObject.SetKitchenObjectParent(this);
        } else if (!player.HaveKitchenObject() && kitchenObject != null) {
            kitchenObject.SetKitchenObjectParent(player);
        } else {
            // Both sides hold an item here: a plate in hand takes the counter's item, otherwise a
            // plate on the counter takes the held item; the added item is destroyed only if the
            // plate accepts it.
            if (player.HaveKitchenObject()) {
               if (player.GetKitchenObject().TryGetPlate(out PlateKitchenObject plateKitchenObject)) {
                    if (plateKitchenObject.TryAddIngredient(GetKitchenObject().GetKitchenObjectSO())) {
                        GetKitchenObject().DestroySelf();
                    }
                } else if (GetKitchenObject().TryGetPlate(out PlateKitchenObject plateKitchenObject1)) {
                    if (plateKitchenObject1.TryAddIngredient(player.GetKitchenObject().GetKitchenObjectSO())) {
                        player.GetKitchenObject().DestroySelf();
                    }
                }
            }
        }
    }
}
