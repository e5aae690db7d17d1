using UnityEngine;

public class DeliveryCounter : BaseCounter {
    public override void InteractE(Player player) {
        // Any held plate is checked and destroyed whatever the result; empty hands do nothing.
        if (player.HaveKitchenObject() && player.GetKitchenObject().TryGetPlate(out PlateKitchenObject plateKitchenObject)) {
            DeliveryManager.Instance.CheckDeliveryComplete(plateKitchenObject);
            player.GetKitchenObject().DestroySelf();
        }
    }
}
