/*
 * Mirrors the plate counter's spawn and remove events with a visible stack of plate models on the
 * counter top.
 */
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class PlatesCounterVisual : MonoBehaviour
{
    [SerializeField] private PlatesCounter PlatesCounter;
    [SerializeField] private Transform CounterTopPoint;
    [SerializeField] private Transform PlatePrefab;
    
    private Stack<GameObject> platesStack = new Stack<GameObject>();
    private float plateHeight = .1f;

    private void Start()
    {
        PlatesCounter.OnPlateSpawn += OnPlateSpawn;
        PlatesCounter.OnPlateRemove += OnPlateRemove;
    }

    private void OnPlateSpawn(object sender, System.EventArgs e)
    {
        // Each new plate sits one plate height above the one below it. The fourth plate, with 3
        // already stacked, goes at local y = 0.3.
        Vector3 plateOffset = Vector3.up * platesStack.Count * plateHeight;
        Transform plateVisualTransform = Instantiate(PlatePrefab, CounterTopPoint);
        plateVisualTransform.localPosition = plateOffset;
        platesStack.Push(plateVisualTransform.gameObject);
    }
    
    private void OnPlateRemove(object sender, System.EventArgs e)
    {
        // Pop takes the most recently spawned plate off the top. Each remove event needs an
        // earlier spawn, because popping an empty Stack throws.
        Destroy(platesStack.Pop());
    }
}
