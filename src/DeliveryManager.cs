/*
 * Keeps the list of waiting orders and checks delivered plates against it. Update drives a spawn
 * timer that runs only while GameManager reports GameBegin. Each new order raises OnRecipeSpawn. A
 * matching delivery removes its order, adds one to the success count and raises OnRecipeComplete.
 * The UI reads the live list and the count through the getters and rebuilds itself on those two
 * events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Adds a random order every 4 seconds of play, up to 4 waiting. It checks delivered plates against
/// the waiting orders.
/// </summary>
public class DeliveryManager : MonoBehaviour
{
    
    [SerializeField] List<RecipeSO> AllRecipeSOList;
    
    private List<RecipeSO> waitingRecipeSOList = new List<RecipeSO>();
    
    private float spawnRecipeTimer;
    private float spawnRecipeTimerMax = 4;

    private int waitingRecipeMax = 4;
    
    private int recipeSuccessCount = 0;
    
    public static DeliveryManager Instance { get; private set; } 

    public event System.EventHandler OnRecipeSpawn;
    public event System.EventHandler OnRecipeComplete;

    private void Awake()
    {
        // Set in Awake because other scripts use it in their Start, which runs after every Awake.
        Instance = this;
    }

    private void Update()
    {
        SpawnNewRecipe();
    }

    private void SpawnNewRecipe()
    {
        if(!GameManager.Instance.IsGameBegin()) return;
        
        spawnRecipeTimer += Time.deltaTime;
        if (spawnRecipeTimer >= spawnRecipeTimerMax)
        {
            // The timer resets even when the list is full. With 4 orders waiting, a new order can
            // only appear at a later 4-second tick after one has been delivered.
            spawnRecipeTimer = 0;
            
            if (waitingRecipeSOList.Count < waitingRecipeMax)
            {
                // The int overload of Random.Range excludes the max, so any index from 0 to Count
                // - 1 can be picked. The same recipe can be waiting more than once.
                RecipeSO recipeSO = AllRecipeSOList[Random.Range(0, AllRecipeSOList.Count)];

                waitingRecipeSOList.Add(recipeSO);

                OnRecipeSpawn?.Invoke(this, System.EventArgs.Empty);
            }
        }
    }

    public void CheckDeliveryComplete(PlateKitchenObject plateKitchenObject)
    {
        // 检查成品订单是否符合
        List<KitchenObjectSO> plateList = plateKitchenObject.GetKitchenObjectSOList();

        if (plateList.Count <= 0)
        {
            Debug.Log("EmptyDelivery");
            // 音效
            AudioManager.Instance.PlaySound_DeliveryFail();
            return;
        }

        // 食谱数量相同
        var recipeList = waitingRecipeSOList.Where(it => it.GetRecipeKitchenObjectSOList().Count == plateList.Count);
        if (recipeList.Count() <= 0)
        {
            Debug.Log("WrongDelivery");
            AudioManager.Instance.PlaySound_DeliveryFail();
            return;
        }
        
        bool isIngredientsExist = false;
        RecipeSO deliveryRecipeSO = null;
        // An order matches when every plate item appears in its ingredient list. The first match
        // in list order wins, so of two identical waiting orders the older one is filled.
        foreach (var recipe in recipeList)
        {
            foreach (var plateListItem in plateList)
            {
                if (recipe.GetRecipeKitchenObjectSOList().Contains(plateListItem))
                {
                    isIngredientsExist = true;
                }
                else
                {
                    isIngredientsExist = false;
                    break;
                }
            }
            
            if (isIngredientsExist)
            {
                deliveryRecipeSO = recipe;
                break;
            }
        }
        
        // deliveryRecipeSO is set only on a match, while the flag holds the result of the last
        // order tried.
        if (isIngredientsExist && deliveryRecipeSO)
        {
            DeliveryComplete(deliveryRecipeSO);
            // 音效
            AudioManager.Instance.PlaySound_DeliverySuccess();
        }
        else
        {
            Debug.Log("WrongDelivery");
            AudioManager.Instance.PlaySound_DeliveryFail();
        }
    }

    private void DeliveryComplete(RecipeSO recipe)
    {
        // List.Remove drops only the first equal entry, so one delivery fills exactly one order
        // even when duplicates are waiting.
        waitingRecipeSOList.Remove(recipe);
        OnRecipeComplete?.Invoke(this, System.EventArgs.Empty);
        
        recipeSuccessCount++;
    }

    public List<RecipeSO> GetWaitingRecipeSOList()
    {
        // Returns the live list, not a copy, so callers see later spawns and removals.
        return waitingRecipeSOList;
    }

    public int GetRecipeSuccessCount()
    {
        return recipeSuccessCount;
    }
}
