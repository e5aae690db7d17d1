/*
 * Plays the cutting animation. Once Start has subscribed, each OnCuttingKitchenObject event from
 * the linked counter fires the animator's Cut trigger.
 */
using UnityEngine;

public class CuttingCounterVisual : MonoBehaviour
{
    /// <summary>
    /// Hashed once, so SetTrigger can pass an int instead of a string on every cut.
    /// </summary>
    private int Cut = Animator.StringToHash("Cut");
    
    [SerializeField] private Animator animator;
    
    [SerializeField] private CuttingCounter cuttingCounter;

    private void Start()
    {
        cuttingCounter.OnCuttingKitchenObject += OnCuttingKitchenObject;
    }

    private void OnCuttingKitchenObject(object sender, System.EventArgs e)
    {
        animator.SetTrigger(Cut);
    }
}
