/*
 * Keeps the listed objects across scene loads when the first DontDestroy wakes. The static isExist
 * flag stays set, so every later instance destroys its own listed objects instead.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
    static bool isExist;
    public GameObject[] DontDestroyObjects;
	// Use this for initialization
	void Awake () {
        if (!isExist)
        {
            for (int i = 0; i < DontDestroyObjects.Length; i++)
            {
                DontDestroyOnLoad(DontDestroyObjects[i]);
            }
            isExist = true;
        }
        else
        {
            for (int i = 0; i < DontDestroyObjects.Length; i++)
            {
                Destroy(DontDestroyObjects[i]);
            }
        }
    }
}
