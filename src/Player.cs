/*
 * Each Update works in a fixed order: Escape raises OnGamePause, the W/A/S/D step moves and turns
 * the player, a raycast picks the counter ahead, and only then do E and F go to that counter,
 * while GameManager reports the game begun. As an IKitchenObjectParent it holds at most one
 * KitchenObject, offering kitchenObjectHoldPoint as its place. Footsteps and pick-ups play through
 * AudioManager.Instance.
 */
using System;
using UnityEngine;

/// <summary>
/// Walks with W/A/S/D, selects the counter in front of it, and uses it with E and F during play.
/// Escape asks GameManager to pause or resume.
/// </summary>
public class Player : MonoBehaviour, IKitchenObjectParent {
    public static Player Instance { get; private set; }

    public event EventHandler OnGamePause;

    [SerializeField] private float moveSpeed = 5f;
    [SerializeField] private float interactDistance = 2f;
    [SerializeField] private Transform kitchenObjectHoldPoint;
    private KitchenObject kitchenObject;
    private BaseCounter selectedCounter;
    private float footstepTimer;
    private float footstepTimerMax = .1f;

    private void Awake() {
        Instance = this;
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnGamePause?.Invoke(this, EventArgs.Empty);
        }

        HandleMovement();
        // Selection runs after movement, so a turn made this frame already aims the ray at the new
        // counter.
        HandleSelection();

        if (selectedCounter && GameManager.Instance.IsGameBegin()) {
            if (Input.GetKeyDown(KeyCode.E)) {
                selectedCounter.InteractE(this);
            }
            if (Input.GetKeyDown(KeyCode.F)) {
                selectedCounter.InteractF(this);
            }
        }
    }

    private void HandleMovement() {
        // Opposite keys cancel out; a diagonal (1, 0, 1) is not normalized, so it moves about 1.41
        // times as fast. W alone at 0.02 s frames moves 5 × 0.02 = 0.1 units a frame.
        float x = 0, z = 0;
        if (Input.GetKey(KeyCode.W)) z += 1;
        if (Input.GetKey(KeyCode.S)) z -= 1;
        if (Input.GetKey(KeyCode.A)) x -= 1;
        if (Input.GetKey(KeyCode.D)) x += 1;
        if (x == 0 && z == 0) {
            return;
        }

        Vector3 moveDir = new Vector3(x, 0, z);
        transform.position += moveDir * moveSpeed * Time.deltaTime;
        transform.forward = moveDir;

        // The timer runs only while moving and is not reset on stopping, so a step plays after
        // each 0.1 s of walking in total.
        footstepTimer += Time.deltaTime;
        if (footstepTimer >= footstepTimerMax) {
            footstepTimer = 0;
            AudioManager.Instance.PlaySound_FootStep();
        }
    }

    private void HandleSelection() {
        // Cleared first, so a missed ray or a hit on an object without a BaseCounter leaves no
        // selection, since TryGetComponent then writes null.
        selectedCounter = null;
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit raycastHit, interactDistance)) {
            raycastHit.transform.TryGetComponent(out selectedCounter);
        }
    }

    public Transform GetKitchenObjectFromTransform() {
        return kitchenObjectHoldPoint;
    }

    public void SetKitchenObject(KitchenObject kitchenObject) {
        this.kitchenObject = kitchenObject;

        if (kitchenObject) {
            AudioManager.Instance.PlaySound_PickUp();
        }
    }

    public KitchenObject GetKitchenObject() {
        return kitchenObject;
    }

    public void ClearKitchenObject() {
        kitchenObject = null;
    }

    public bool HaveKitchenObject() {
        return kitchenObject != null;
    }
}
