/*
 * Registers itself as the static Instance in both Awake and Start.
 */
using UnityEngine;

public class MiniSlotMachine : MonoBehaviour {
    public static MiniSlotMachine Instance;
    // Use this for initialization
    void Start () {
        Instance = this;
    }
	
	void Awake () {
        Instance = this;
    }
}
