using UnityEngine;

public class DeliveryCounter : BaseCounter {
    public override void InteractE(Player player) {
        // Assumes the player is holding something; any held plate is checked and destroyed
        // whatever the result.
        if (player.GetKitchenObject().TryGetPlate(out PlateKitchenObject plateKitchenObject)) {
            DeliveryManager.Instance.CheckDeliveryComplete(plateKitchenObject);
            player.GetKitchenObject().DestroySelf();
        }
    }
}
