/*
 * Awake hides the template icon. SetRecipeUI writes the recipe asset's name and adds, under the
 * card, one active copy of the template per ingredient, putting the ingredient's sprite on the
 * copy's "Icon" child Image, which must exist for Find to succeed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One order card: the recipe's name and an icon per ingredient.
/// </summary>
public class RecipeSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI recipeName;
    [SerializeField] private Transform IconSample;

    private void Awake()
    {
        IconSample.gameObject.SetActive(false);
    }

    public void SetRecipeUI(RecipeSO recipeSO)
    {
        recipeName.text = recipeSO.name;
        foreach (var kitchenObjectSO in recipeSO.GetRecipeKitchenObjectSOList())
        {
            Transform icon = Instantiate(IconSample, transform);
            icon.gameObject.SetActive(true);
            icon.Find("Icon").GetComponent<Image>().sprite = kitchenObjectSO.sprite;
        }
    }
}
