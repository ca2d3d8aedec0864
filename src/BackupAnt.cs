/*
 * Declares an empty MonoBehaviour that holds no fields or behaviour.
 */
using UnityEngine;

public class BackupAnt : MonoBehaviour {
}
