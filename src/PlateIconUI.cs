/*
 * Adds an icon under this object for each ingredient put on the plate, by cloning a hidden
 * template and setting the template's child image to the ingredient's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlateIconUI : MonoBehaviour
{
    [SerializeField] private PlateKitchenObject plateKitchenObject;
    [SerializeField] private Transform IconSample;

    private void Start()
    {
        plateKitchenObject.OnIngredientAdded += OnIngredientAdded;
        IconSample.gameObject.SetActive(false);
    }

    private void OnIngredientAdded(object sender, PlateKitchenObject.OnIngredientAddedEventArgs e)
    {
        UpdateUI(e.kitchenObjectSO);
    }

    // 添加图标UI
    private void UpdateUI(KitchenObjectSO newKitchenObjectSO)
    {
        // Icons are only ever added, never removed. The template needs a child named Icon that has
        // an Image.
        Transform icon = Instantiate(IconSample, transform);
        icon.gameObject.SetActive(true);
        Image img = icon.Find("Icon").GetComponent<Image>();
        img.sprite = newKitchenObjectSO.sprite;
   }
}
