/*
 * Shows the waiting orders as a row of cards under Container. The whole row is rebuilt from
 * DeliveryManager's list at Start and on every spawn or completion event. RecipeSample is a hidden
 * template kept inside Container and cloned once per order.
 */
using UnityEngine;

public class DeliveryManagerUI : MonoBehaviour
{
    [SerializeField] private Transform Container;
    [SerializeField] private Transform RecipeSample;

    private void Awake()
    {
        RecipeSample.gameObject.SetActive(false);
    }

    private void Start()
    {
        DeliveryManager.Instance.OnRecipeSpawn += OnRecipeSpawn;
        DeliveryManager.Instance.OnRecipeComplete += OnRecipeComplete;
        
        UpdateUI();
    }

    private void OnRecipeSpawn(object sender, System.EventArgs e)
    {
        UpdateUI();
    }
    
    private void OnRecipeComplete(object sender, System.EventArgs e)
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Destroys every earlier card but skips the template, which sits under the same Container
        // and would otherwise be lost.
        foreach (Transform child in Container)
        {
            if (child == RecipeSample) continue;
            Destroy(child.gameObject);
        }
        
        foreach (var recipeSO in DeliveryManager.Instance.GetWaitingRecipeSOList())
        {
            Transform recipeSampleTransform = Instantiate(RecipeSample, Container);
            // Clones copy the template's inactive state, so each one has to be switched on.
            recipeSampleTransform.gameObject.SetActive(true);
        
            recipeSampleTransform.GetComponent<RecipeSample>().SetRecipeUI(recipeSO);
        }
    }
}
