/*
 * At start, collects which of the first ten beetle slots have a saved lock value of 0, then hands
 * out a random beetle prefab from those slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeetleSpawner : MonoBehaviour {
    public string[] itemClasses = new string[10];
    public List<int> itemBeetlesAvai=new List<int>();
    public List<GameObject> beetles = new List<GameObject>();
	// Use this for initialization
	void Start () {
        SetLocks();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void SetLocks()
    {
        for (int i = 0; i < 10; i++)
        {
            if (ConvertToES.GetInt(itemClasses[i] + "_" + i + "_LK") == 0)
                itemBeetlesAvai.Add(i);
        }
    }
    public GameObject BeetleToSpawn()
    {
        // At least one slot must be unlocked, and beetles needs an entry at every available index.
        return beetles[itemBeetlesAvai[Random.Range(0,itemBeetlesAvai.Count)]];
    }
}
