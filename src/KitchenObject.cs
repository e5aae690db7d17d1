/*
 * Item component that holds an ingredient's data and its own cutting and frying progress, and
 * keeps a two-way link with whatever holds it. SetKitchenObjectParent is the single move
 * operation: it clears the old holder, registers with the new one and reparents the transform to
 * the holder's anchor. SpawnKitchenObject builds an item from a data asset's prefab and places it
 * the same way. DestroySelf unlinks the item from its holder before destroying it.
 */
using UnityEngine;

public class KitchenObject : MonoBehaviour
{
    [SerializeField] private KitchenObjectSO kitchenObjectSO;
    
    //菜品切成的物体
    [SerializeField] private KitchenObjectSO kitchenObjectPisesSO;

    // 烤制食品 SO
    [SerializeField] private KitchenObjectSO friedKitchenObjectSO;

    // 最大切菜次数
    [SerializeField] private int maxCutTimes = 5;
    /// <summary>
    /// Progress is stored on the item, not on the counter, so a partly cut or partly fried item
    /// keeps its progress when it is moved.
    /// </summary>
    private int currentCutTimes = 0;


    // 最大烹饪时间
    [SerializeField] private float maxFryTimer = 5;
    private float currentFryTimer = 0;

    // 父类
    private IKitchenObjectParent _kitchenObjectParent;

    public KitchenObjectSO GetKitchenObjectSO()
    {
        return kitchenObjectSO;
    }
    
    public KitchenObjectSO GetKitchenObjectPiecesSO()
    {
        return kitchenObjectPisesSO;
    }

    public KitchenObjectSO GetFriedKitchenObjectSO()
    {
        return friedKitchenObjectSO;
    }

    public int GetMaxCutTimes()
    {
        return maxCutTimes;
    }
    
    public int GetCurrentCutTimes()
    {
        return currentCutTimes;
    }
    
    public void SetCurrentCutTime(int times)
    {
        currentCutTimes = times;
    }
    
    public float GetMaxFryTimer()
    {
        return maxFryTimer;
    }
    
    public float GetCurrentFryTimer()
    {
        return currentFryTimer;
    }
    
    public void SetCurrentFryTimer(float time)
    {
        currentFryTimer = time;
    }
    
    // 设置父类
    public void SetKitchenObjectParent(IKitchenObjectParent kitchenObjectParent)
    {
        // Clearing the old holder first stops it from still pointing at this item after the move.
        if (_kitchenObjectParent != null)
        {
            _kitchenObjectParent.ClearKitchenObject();
        }

        _kitchenObjectParent = kitchenObjectParent;
        
        // 检查设置的父类是否有物体，有则报错
        if (kitchenObjectParent.HaveKitchenObject())
        {
            // This only warns; the assignment below still goes ahead.
            Debug.LogWarning("IKitchenObjectParent already has a KitchenObject!  ：" + kitchenObjectParent.GetKitchenObject().GetKitchenObjectSO().objectName);
        }
        kitchenObjectParent.SetKitchenObject(this);
        
        // 层级归属
        transform.parent = kitchenObjectParent.GetKitchenObjectFromTransform();
        // A zero local position snaps the item onto the holder's anchor point.
        transform.localPosition = Vector3.zero;
    }
    
    // 获取父类
    public IKitchenObjectParent GetKitchenObjectParent()
    {
        return _kitchenObjectParent;
    }

    // 销毁物体
    public void DestroySelf()
    {
        // Needs a holder, which every item placed through SetKitchenObjectParent has. Unlinking
        // first keeps the holder from referencing a destroyed object.
        _kitchenObjectParent.ClearKitchenObject();
        
        Destroy(gameObject);
    }

    // 尝试获取盘子
    public bool TryGetPlate(out PlateKitchenObject plateKitchenObject)
    {
        // Lets callers branch on plates and get the typed reference without a separate cast.
        if (this is PlateKitchenObject)
        {
            plateKitchenObject = this as PlateKitchenObject;
            return true;
        }
        else
        {
            plateKitchenObject = null;
            return false;
        }
    }
    
    // 生成物体
    public static KitchenObject SpawnKitchenObject(KitchenObjectSO kitchenObjectSO, IKitchenObjectParent kitchenObjectParent)
    {
        // The prefab must carry a KitchenObject component. Spawning under the anchor and then
        // calling SetKitchenObjectParent keeps the transform and the holder link in step.
        Transform kitchenObjectTransform = Instantiate(kitchenObjectSO.prefab, kitchenObjectParent.GetKitchenObjectFromTransform());
        KitchenObject kitchenObject = kitchenObjectTransform.GetComponent<KitchenObject>();
        kitchenObjectTransform.localPosition = Vector3.zero;
        kitchenObject.SetKitchenObjectParent(kitchenObjectParent);
        
        return kitchenObject;
    }
}
