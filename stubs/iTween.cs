// Stands in for the iTween library, which no registry serves: only MoveTo, written from its one call.
using UnityEngine;

/// <summary>
/// Moves its object to a position over a time of game time, a step each frame, easing out.
/// </summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time, elapsed;

    // A new move on the same object replaces the one under way.
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.time = time;
        tween.elapsed = 0;
    }

    void Update()
    {
        if (elapsed < time)
        {
            elapsed += Time.deltaTime;
            float left = System.Math.Max(0, 1 - elapsed / time);
            transform.position = to + (from - to) * (left * left);
        }
    }
}
