/*
 * A kitchen object that collects ingredients: TryAddIngredient checks each against the serialized
 * allowed list, stores accepted ones in order and raises OnIngredientAdded for listeners.
 * GetKitchenObjectSOList returns the stored list itself, not a copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlateKitchenObject : KitchenObject {
    public event EventHandler<OnIngredientAddedEventArgs> OnIngredientAdded;

    public class OnIngredientAddedEventArgs : EventArgs {
        public KitchenObjectSO kitchenObjectSO;
    }

    [SerializeField] private List<KitchenObjectSO> validKitchenObjectSOList;
    private List<KitchenObjectSO> kitchenObjectSOList = new List<KitchenObjectSO>();

    /// <summary>
    /// Refuses an ingredient the plate does not take or already holds.
    /// </summary>
    public bool TryAddIngredient(KitchenObjectSO kitchenObjectSO) {
        // A repeat is refused too, e.g. a second TomatoSlices returns false and raises nothing.
        if (!validKitchenObjectSOList.Contains(kitchenObjectSO) || kitchenObjectSOList.Contains(kitchenObjectSO)) {
            return false;
        }

        kitchenObjectSOList.Add(kitchenObjectSO);
        OnIngredientAdded?.Invoke(this, new OnIngredientAddedEventArgs {
            kitchenObjectSO = kitchenObjectSO
        });
        return true;
    }

    public List<KitchenObjectSO> GetKitchenObjectSOList() {
        return kitchenObjectSOList;
    }
}
