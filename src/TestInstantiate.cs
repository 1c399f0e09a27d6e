using UnityEngine;

public class TestInstantiate : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A left click is detected here, but nothing happens.
        if(Input.GetMouseButtonDown(0))
        {

        }
    }
}
