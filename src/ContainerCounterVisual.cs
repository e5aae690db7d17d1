/*
 * Plays the open-close animation each time its container counter hands out an item, subscribing in
 * Start and caching the trigger hash.
 */
using UnityEngine;

public class ContainerCounterVisual : MonoBehaviour {
    [SerializeField] private Animator animator;
    [SerializeField] private ContainerCounter containerCounter;

    private int openClose= Animator.StringToHash("OpenClose");

    private void Start() {
        containerCounter.OnPlayerGetKitchenObject +=OnPlayerGetKitchenObject;
    }

    private void OnPlayerGetKitchenObject( object sender, System.EventArgs e) {
        animator.SetTrigger(openClose);
    }
}
