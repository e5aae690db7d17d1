/*
 * Counter that fries the item placed on it with a coroutine. The coroutine advances the item's own
 * fry timer and shows it on a progress bar. When the timer passes its max, the item is swapped for
 * its fried result and frying restarts on that result, so a chain of results follows. A result
 * with no fried form of its own ends the chain in the Burned state. State changes go out through
 * OnStoveStateChanged, and the sizzle sound plays while frying. Taking the item away, by hand or
 * onto a plate, stops the coroutine and resets the state to Normal.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoveCounter : BaseCounter
{
    public enum StoveState
    {
        Normal,
        Frying,
        Burned
    }
    
    // UI
    [SerializeField] private Transform ProgressUI;
    
    // 音效
    [SerializeField] private Transform StoveSoundTransform;
    
    // 炸制进度协程
    private Coroutine coroutine;

    // 音频
    private AudioSource audioSource;
    
    // 烤箱状态
    private StoveState stoveState = StoveState.Normal;

    public class StoveStateArgs : System.EventArgs
    {
        public StoveState stoveState;
    }
    
    public event System.EventHandler<StoveStateArgs> OnStoveStateChanged;


    private void Start()
    {
        // StoveSoundTransform must have an AudioSource; it is looked up once here and reused
        // afterwards.
        audioSource = StoveSoundTransform.GetComponent<AudioSource>();
    }

    public override void InteractE(Player player)
    {
        KitchenObject counterKitchenObject = GetKitchenObject();

        if (player.HaveKitchenObject())   // 玩家手持物体
        {
            // 烤箱放置物体
            if (!counterKitchenObject)
            {
                // Only items that have a fried result can be placed; any other item stays in the
                // player's hand.
                if (player.GetKitchenObject().GetFriedKitchenObjectSO())
                {
                    counterKitchenObject = player.GetKitchenObject();
                    // The move clears the player's hold and links the item to this counter.
                    counterKitchenObject.SetKitchenObjectParent(this);
                    SetFryingProgressActive(counterKitchenObject, true);
                }
            }
            else
            {
                // 烤箱加盘子
                if (player.GetKitchenObject().TryGetPlate(out PlateKitchenObject plateKitchenObject))
                {
                    // Frying stops only when the plate takes the ingredient.
                    if (plateKitchenObject.TryAddIngredient(counterKitchenObject.GetKitchenObjectSO()))
                    {
                        // Frying is stopped before the item is destroyed, so the coroutine does
                        // not keep working on a destroyed object.
                        SetFryingProgressActive(counterKitchenObject, false);
                        GetKitchenObject().DestroySelf();
                    }
                }
            }
        }
        else        // 玩家空手时拿起烤箱内的物体
        {
            if (!player.HaveKitchenObject() && counterKitchenObject)
            {
                // Clears the counter and hands the item to the player; the next call then stops
                // frying and hides the bar.
                ClearKitchenObject();
                counterKitchenObject.SetKitchenObjectParent(player);
                SetFryingProgressActive(counterKitchenObject, false);
            }
        }
    }


    // 炸制进度设置
    private void SetFryingProgress(KitchenObject kitchenObject)
    {
        if (kitchenObject == null) return;
        // Only one frying coroutine runs at a time; any earlier one is stopped first.
        if (coroutine != null) StopCoroutine(coroutine);
        coroutine = StartCoroutine(FryingKitchenObject(kitchenObject));
    }

    // 炸制进度条是否显示
    private void SetFryingProgressActive(KitchenObject kitchenObject, bool isShow)
    {
        if (isShow)
        {
            SetFryingProgress(kitchenObject);
        }
        else
        {
            if (coroutine != null) StopCoroutine(coroutine);
            // Hiding always resets the state to Normal and stops the sound, even after a burn.
            stoveState = StoveState.Normal;
            OnStoveStateChanged?.Invoke(this, new StoveStateArgs
            {
                stoveState = stoveState
            });
            audioSource.Stop();
        }
        ProgressUI.gameObject.SetActive(isShow);
        ProgressUI.GetComponent<LookAtCamera>().enabled = isShow;
    }

    // 炸烤食材
    private System.Collections.IEnumerator FryingKitchenObject(KitchenObject kitchenObject)
    {
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
        
        stoveState = StoveState.Frying;
        OnStoveStateChanged?.Invoke(this, new StoveStateArgs
        {
            stoveState = stoveState
        });
        
        // ProgressUI needs a child named Bar that has an Image; it is found by name each time
        // frying starts.
        Image img = ProgressUI.Find("Bar").GetComponent<Image>();
        // Advances one frame at a time while the item is under its fry time and still has a fried
        // result. With maxFryTimer 5 at 60 fps this takes about 300 frames. Because the timer
        // lives on the item, an item taken off and put back resumes where it stopped.
        while (kitchenObject.GetCurrentFryTimer() < kitchenObject.GetMaxFryTimer() && kitchenObject.GetFriedKitchenObjectSO())
        {
            // Waits a frame before each step, so the bar shows the value from before this frame's
            // increment.
            yield return null;

            // 刷新进度UI
            img.fillAmount = kitchenObject.GetCurrentFryTimer() / kitchenObject.GetMaxFryTimer();

            // 刷新炸制时间
            kitchenObject.SetCurrentFryTimer( kitchenObject.GetCurrentFryTimer() + Time.deltaTime);
        }

        // Converts only when the timer is strictly above the max.
        if (kitchenObject.GetCurrentFryTimer() > kitchenObject.GetMaxFryTimer())
        {
            // 生成炸制后的物体实体
            KitchenObject spawnKitchenObject = KitchenObject.SpawnKitchenObject(kitchenObject.GetFriedKitchenObjectSO(), this);

            // 销毁炸制前物体
            kitchenObject.DestroySelf();
            SetKitchenObject(spawnKitchenObject);


            // Starts a new frying pass on the new item, timed by that item's own fry values.
            if (coroutine != null) StopCoroutine(coroutine);
            coroutine = StartCoroutine(FryingKitchenObject(GetKitchenObject()));
        }

        // Reached when the item has no fried result, at the end of the chain. For example, A fries
        // into B, B fries into C, and C has no result, so C stays on the stove as Burned with the
        // sound stopped.
        if (!kitchenObject.GetFriedKitchenObjectSO())
        {
            stoveState = StoveState.Burned;
            OnStoveStateChanged?.Invoke(this, new StoveStateArgs
            {
                stoveState = stoveState
            });
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }


}
