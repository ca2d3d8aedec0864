/*
 * Trigger on a child object: an entering Enemy and the parent are told of each other, and both are
 * cleared when the tracked enemy leaves.
 */
using UnityEngine;

public class RangeDetection : MonoBehaviour {

    private GameObject currTarget;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            transform.parent.SendMessage("EnemyInRange", other.gameObject);
            currTarget = other.gameObject;
            other.gameObject.SendMessage("TargetAnt", transform.parent.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Only the latest entering enemy is tracked; an earlier one leaving clears nothing.
        if (other.gameObject == currTarget)
        {
            transform.parent.SendMessage("ClearTarget");
            other.gameObject.SendMessage("ClearTarget");
        }
    }
}
