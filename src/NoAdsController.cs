/*
 * Each instance removes the first NoAdsController on its GameObject during Awake.
 */
using UnityEngine;

public class NoAdsController : MonoBehaviour {
    private void Awake() {
        // With several attached, GetComponent may return another instance, not this one.
        Destroy(GetComponent<NoAdsController>());
    }
}
