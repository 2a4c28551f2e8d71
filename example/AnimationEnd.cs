// Stands in for the shotgun blast's and the barrel explosion's animation, which ended them in the
// game's prefabs: sets its own object inactive after that many seconds of game time.
using UnityEngine;

public class AnimationEnd : MonoBehaviour
{
    public float seconds;
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= seconds) gameObject.SetActive(false);
    }
}
