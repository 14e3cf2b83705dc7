/*
 * Flags whether this object's renderer is currently visible to any camera.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {

    public bool becameVisible = false;

    void OnBecameVisible() {
        becameVisible = true;
    }

    void OnBecameInvisible() {
        becameVisible = false;
    }


}
