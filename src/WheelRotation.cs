using UnityEngine;

public class WheelRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns by speed degrees every frame; with a positive speed, the negative z makes the
        // wheel spin clockwise.
        this.transform.Rotate(new Vector3(0, 0, -GameButtonHandler.instance.speed));
    }
}
