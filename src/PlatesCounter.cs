/*
 * Builds up a count of ready plates over time and gives one to an empty-handed player, raising
 * events as plates appear and are taken.
 */
using System;
using UnityEngine;

public class PlatesCounter : BaseCounter {
    [SerializeField] private KitchenObjectSO plateSO;
    private float spawnPlateTimer;
    private float spawnOnePlateTime = 4f;
    private int platesSpawnedAmount = 0;
    private int platesSpawnedAmountMax = 5;

    public event EventHandler OnPlateSpawn;
    public event EventHandler OnPlateRemove;

    public override void InteractE(Player player) {
        if (!player.HaveKitchenObject() && platesSpawnedAmount>0) {
            KitchenObject kitchenObject = KitchenObject.SpawnKitchenObject(plateSO, player);
            player.SetKitchenObject(kitchenObject);
            platesSpawnedAmount--;
            OnPlateRemove?.Invoke(this,EventArgs.Empty);
        }
    }

    private void Update() {
        if (platesSpawnedAmount < platesSpawnedAmountMax) {
            spawnPlateTimer += Time.deltaTime;

            // Every 4 seconds one plate is added until 5 are ready, so a full stack takes 20
            // seconds; the timer restarts at zero, dropping any overshoot.
            if (spawnPlateTimer >= spawnOnePlateTime) {
                spawnPlateTimer = 0;
                platesSpawnedAmount++;
                OnPlateSpawn?.Invoke(this,EventArgs.Empty);
            }
        }
    }
}
