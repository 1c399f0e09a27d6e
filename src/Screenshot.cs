using UnityEngine;
using System.IO;

/// <summary>
/// Developer tool: S saves a numbered screenshot, R steps the number back, D skips one, and = or -
/// changes the game speed.
/// </summary>
public class Screenshot : MonoBehaviour
{

    private static Screenshot instance;

    public enum Device
    {
        _480x800_Tall, _800x480_Wide,
        _720x1280_Tall, _1280x720_Wide,
        _1080x1920_Tall, _1920x1080_Wide,
        _1600x2560_Tall, _2560x1600_Wide,
        _3_5_IPhone_Tall, _3_5_IPhone_Wide,
        _4_IPhone_Tall, _4_IPhone_Wide,
        _4_7_IPhone_Tall, _4_7_IPhone_Wide,
        _5_5_IPhone_Tall, _5_5_IPhone_Wide,
        _IPadPro_Tall, _IPadPro_Wide,
        Custom
    }

    private string folderPath;
    public Device Resolution;
    public int startNumber = 1;
    private int timescale = 1;

    // Helps us if we left off running the generator
    // at some number when we left off, instead of having
    // to start back up again at 1. For example, if we
    // did 15 screenshots we can set this to 16 so we
    // start at the end instead of running over the 15
    // screenshots we already have.

    // Use this for initialization
    void Start()
    {
        // Kept across scene loads; any later copy destroys itself.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.S))
        {
            // Folder to store the screenshots
            folderPath = Application.dataPath.Remove(Application.dataPath.Length - 6)
                + "Screenshots/" + Resolution.ToString().Trim('_') + "/";

            // Create the folder if it does not exist
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }


            // Put the screenshot in the directory created above
            ScreenCapture.CaptureScreenshot(folderPath + startNumber + ".png");

            // Increment the number every time a screen shot is captured
            Debug.Log("Captured Screenshot: " + startNumber);
            startNumber++;
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            // If the previous screen shot was bad, overwrite it with
            // a retake, but we will loose the previous screenshot

            // Prevent from taking a screenshot of zero
            if (startNumber > 1)
            {
                startNumber--;
            }

            Debug.Log("Recapture Screenshot: " + startNumber);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            // Skip a number, in case you want to manually
            // move the previous screen shot into the folder
            // so you dont accidentally over ride it
            startNumber++;

            Debug.Log("Ready to capture screenshot: " + startNumber);
        }
    }

    void LateUpdate()
    {
        // This is an extenstion to the Screenshot generator to adjust game speed
        if (Input.GetKeyDown("="))
        {
            timescale++;

            Debug.Log("Time Scale is: " + timescale);
        }

        if (Input.GetKeyDown("-"))
        {
            // The floor is 0, which pauses the game; the speed only moves in whole steps.
            if (timescale > 0)
            {
                timescale--;
            }

            Debug.Log("Time Scale is: " + timescale);
        }

        // Written every frame, so it overrides any time scale set elsewhere while this object
        // exists.
        Time.timeScale = timescale;
    }
}
