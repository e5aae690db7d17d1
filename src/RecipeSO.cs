using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset's name is the recipe's name.
/// </summary>
[CreateAssetMenu()]
public class RecipeSO : ScriptableObject {
    [SerializeField] private List<KitchenObjectSO> recipeKitchenObjectSOList;

    public List<KitchenObjectSO> GetRecipeKitchenObjectSOList() {
        return recipeKitchenObjectSOList;
    }
}
