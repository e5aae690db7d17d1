/*
 * Builds the finished-dish look on a plate. Every ingredient model in PlateCompleteList starts
 * hidden. Each OnIngredientAdded event from the plate switches on the entries whose data asset
 * equals the added one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlateComplete : MonoBehaviour
{
    [SerializeField] private PlateKitchenObject plateKitchenObject;
    [System.Serializable]
    struct PlateCompleteKitchenObject
    {
        public KitchenObjectSO kitchenObjectSO;
        public GameObject kitchenObject;
    }
    
    [SerializeField] private List<PlateCompleteKitchenObject> PlateCompleteList = new List<PlateCompleteKitchenObject>();

    private void Start()
    {
        plateKitchenObject.OnIngredientAdded += OnIngredientAdded;

        foreach (var plateCompleteKitchenObj in PlateCompleteList)
        {
            plateCompleteKitchenObj.kitchenObject.SetActive(false);
        }
    }

    // 菜肴组成部分跟随盘子改变
    private void OnIngredientAdded(object sender, PlateKitchenObject.OnIngredientAddedEventArgs e)
    {
        // Every entry is checked, not just the first, so several models can be tied to one
        // ingredient. An ingredient with no entry shows nothing.
        foreach (var plateCompleteKitchenObj in PlateCompleteList)
        {
            if (e.kitchenObjectSO == plateCompleteKitchenObj.kitchenObjectSO)
            {
                plateCompleteKitchenObj.kitchenObject.SetActive(true);
            }
        }
    }
}
