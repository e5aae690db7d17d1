/*
 * Holds one cuttable item, counts cuts made with the F interaction and swaps the item for its
 * pieces when the count reaches the maximum. Each cut raises an event that this counter itself
 * handles to fill a progress bar, which is shown while an item sits here and hidden when it
 * leaves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CuttingCounter : BaseCounter {
    [SerializeField] private Transform ProgressUI;
    public event EventHandler<CuttingCounterArgs> OnCuttingKitchenObject;

    public class CuttingCounterArgs : EventArgs {
        public KitchenObject kitchenObject;
    }

    void Start() {
        OnCuttingKitchenObject += SetCuttingProgress;
    }

    public override void InteractE(Player player) {
        KitchenObject kitchenObject = GetKitchenObject();
        if (player.HaveKitchenObject()) {
            // Only an empty counter accepts a held item, and only one whose data names a pieces
            // result.
            if (!kitchenObject &&
                player.GetKitchenObject().GetKitchenObjectPiecesSO()) {
                
                //put object to counter
                kitchenObject = player.GetKitchenObject();
                kitchenObject.SetKitchenObjectParent(this);
                SetCuttingProgressActive(kitchenObject, true);
            } else {
                // Only an item the held plate accepts leaves the counter and hides the bar.
                if (kitchenObject && player.GetKitchenObject().TryGetPlate(out PlateKitchenObject plateKitchenObject)) {
                    if (plateKitchenObject.TryAddIngredient(kitchenObject.GetKitchenObjectSO())) {
                        SetCuttingProgressActive(kitchenObject, false);
                        GetKitchenObject().DestroySelf();
                    }
                }
            }
        } else {
            if (!player.HaveKitchenObject() && kitchenObject) {
                ClearKitchenObject();
                kitchenObject.SetKitchenObjectParent(player);
                SetCuttingProgressActive(kitchenObject,false);
                
            }
        }
    }

    public override void InteractF(Player player) {
        KitchenObject kitchenObject = GetKitchenObject();
        if (kitchenObject && kitchenObject.GetKitchenObjectPiecesSO()) {
            if (kitchenObject.GetCurrentCutTimes() < kitchenObject.GetMaxCutTimes()) {
                kitchenObject.SetCurrentCutTime(
                    kitchenObject.GetCurrentCutTimes() + 1
                );
            }

            // With a maximum of 3, the third cut makes the count 3, so pieces are spawned on this
            // counter, the whole item destroyed and the pieces stored as this counter's object,
            // which also plays the drop sound.
            if (kitchenObject.GetCurrentCutTimes() == kitchenObject.GetMaxCutTimes()) {
                KitchenObject spawnKitchenObject = KitchenObject.SpawnKitchenObject(
                    kitchenObject.GetKitchenObjectPiecesSO(),this
                );
                kitchenObject.DestroySelf();
                SetKitchenObject(spawnKitchenObject);
            }

            // The event carries the item that was cut, not the pieces, so the bar reads its final
            // count; 3 of 3 fills it completely.
            OnCuttingKitchenObject?.Invoke(this,new CuttingCounterArgs(){
                kitchenObject = kitchenObject
            });
            AudioManager.Instance.PlaySound_Cut();
        }
    }

    private void SetCuttingProgress(object obj, CuttingCounterArgs e) {
        if (e == null) {
            return;
        }

        var progress = ProgressUI.Find("Bar").GetComponent<Image>();
        // The float cast avoids integer division: 1 cut of 3 gives 0.33 rather than 0.
        progress.fillAmount =
            (float)e.kitchenObject.GetCurrentCutTimes() /
            e.kitchenObject.GetMaxCutTimes();
    }

    private void SetCuttingProgressActive(KitchenObject kitchenObject,bool isShow) {
        // Refreshes the fill first so the bar appears with the item's current count rather than a
        // stale value.
        SetCuttingProgress(this,new CuttingCounterArgs(){
            kitchenObject = kitchenObject
        });
        ProgressUI.gameObject.SetActive(isShow);
        ProgressUI.GetComponent<LookAtCamera>().enabled = isShow;
    }
}
