/*
 * Drives the player in a game of hopping between wheels. While GameButtonHandler reports Playing,
 * taps that miss UI go to Jump, which allows one jump from rest and one in the air.
 * OnTriggerEnter2D branches on the tag of whatever it touches: coins and treasure add score,
 * wheels and cannons hold the player in place and pan the camera with iTween, the death zone ends
 * play, and level triggers spawn a random stage further right. Start publishes the component
 * through the static instance and caches rig; the other methods use rig, so they rely on Start
 * having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class PlayerFunction : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so if several PlayerFunction objects start, the last one to run Start is the
    /// one stored here.
    /// </summary>
    public static PlayerFunction instance;
    [System.NonSerialized] public Rigidbody2D rig;

    public int score;
    public Text ScoreText;
    /// <summary>
    /// Together with isSecondClicked this tracks the double jump: both false allows a full jump,
    /// only this one true allows the air jump, and both true blocks taps until a wheel clears them.
    /// </summary>
    public bool isClicked;
    public bool isSecondClicked;
    public bool isCollidedCoin;
    public GameObject Kamera;
    public ParticleSystem Particles;
    public ParticleSystem Particlescoin;
    public ParticleSystem Particlesparrot;

    public GameObject[] stages;
    /// <summary>
    /// Holds at most three spawned stages; once a fourth is spawned, the oldest is destroyed.
    /// </summary>
    public GameObject[] arrayonscene = new GameObject[3];
    /// <summary>
    /// Starts at 1 and rises by one per level trigger; it sets how far right the next stage goes
    /// and which slot of arrayonscene it fills.
    /// </summary>
    private int count = 1;

    public GameObject PanelContinue;
    public GameObject PanelGameover;
    /// <summary>
    /// Recorded on each wheel landing as a point 1.5 units above the wheel's centre, together with
    /// the launch direction.
    /// </summary>
    public Vector3 SavedPosition;
    public Vector3 SavedDirection;
    public GameObject m_Collider;
    public Transform CoinEndposition;
    public WheelRotation[] wheels1;
    public WheelRotation[] wheels2;
    public WheelRotation[] wheels3;
    public WheelRotation[] wheels4;
    public WheelRotation[] wheels5;
    public WheelRotation[] wheels6;
    public WheelRotation[] wheels7;

    public GameObject stage1;
    public GameObject stage2;
    public GameObject stage3;
    public GameObject stage4;
    public GameObject stage5;
    public GameObject stage6;
    public GameObject stage7;

    void Start()
    {
        instance = this;
        rig = GetComponent<Rigidbody2D>();

    }


    void Update()
    {
        if (GameButtonHandler.instance.gameState == GameButtonHandler.GameState.Playing)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Uses the first touch's finger id, or the mouse's (-1) with no touch, so that taps
                // landing on UI buttons do not also jump.
                if (!EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
                {
                    if (!isClicked && !isSecondClicked)
                    {

                        Jump(400);
                        isClicked = true;

                    }
                    else if (isClicked && !isSecondClicked)
                    {
                        // When falling, the velocity is zeroed first so that downward speed does
                        // not eat into the 300 push; when still rising, a smaller 200 is added on
                        // top of the current upward speed.
                        if (rig.velocity.y < 0)
                        {
                            rig.velocity = Vector3.zero;
                            Jump(300);

                        }
                        else
                        {
                            Jump(200);
                        }
                        isSecondClicked = true;
                    }
                }
            }
        }
    }

    public void Jump(int force)
    {
        AudioManager.instance.PlaySound(AudioManager.instance.jump);
        // Unparenting stops the player from turning with the wheel, and gravity is restored
        // because landing on a wheel set it to zero.
        this.transform.parent = null;
        rig.gravityScale = 1f;
        rig.AddForce(transform.up * force);

        GetComponent<Animator>().SetTrigger("On");
    }

    //coins & points
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == Constants.COIN)
        {
            AudioManager.instance.PlaySound(AudioManager.instance.coin);
            Destroy(other.gameObject);
            Particlescoin.transform.position = other.gameObject.transform.position;
            Particlescoin.Play();

            score += 1;

            DisplayScore();
            GameButtonHandler.instance.SetHighscore();
        }
        else if (other.gameObject.tag == Constants.TREASURE)
        {
            AudioManager.instance.PlaySound(AudioManager.instance.treasure);
            Destroy(other.gameObject);
            Particles.transform.position = other.gameObject.transform.position;
            Particles.Play();

            score += 5;

            DisplayScore();
            GameButtonHandler.instance.SetHighscore();
        }
        else if (other.gameObject.tag == Constants.WHEEL)
        {
            iTween.MoveTo(Kamera, other.gameObject.transform.position + new Vector3(6, 2, -15), 2f);

            isClicked = false;
            isSecondClicked = false;

            // Pointing up from the wheel's centre toward the player means the next Jump pushes the
            // player outward from the wheel.
            Vector3 targetDir = this.transform.position - other.gameObject.transform.position;
            this.transform.up = targetDir;
            this.transform.SetParent(other.gameObject.transform);
            rig.gravityScale = 0f;
            rig.velocity = Vector3.zero;

            SavedPosition = other.transform.position + new Vector3(0f, 1.5f, 0);
            SavedDirection = targetDir;
        }
        else if (other.gameObject.tag == Constants.CANON)
        {
            iTween.MoveTo(Kamera, other.gameObject.transform.position + new Vector3(6, 2, -15), 2f);

            // Setting both flags ignores taps while the cannon aims and fires.
            isClicked = true;
            isSecondClicked = true;

            this.transform.position = other.transform.position;

            this.transform.rotation = other.transform.rotation;

            rig.velocity = Vector3.zero;
            rig.gravityScale = 0;

            StartCoroutine(CanonCoroutine());

        }
        else if (other.gameObject.tag == Constants.DEATHZONE)
        {
            rig.gravityScale = 0;
            rig.velocity = Vector3.zero;
            GameButtonHandler.instance.gameState = GameButtonHandler.GameState.Dead;
            // A continue is offered only at 100 points or more; below that the high score is saved
            // and the state moves on to GameOver.
            if (score >= 100)
            {
                PanelContinue.SetActive(true);

            }
            else
            {
                GameButtonHandler.instance.SetHighscore();
                Debug.Log(PlayerPrefs.GetInt(Constants.HIGHSCORE));
                PanelGameover.SetActive(true);
                AudioManager.instance.PlaySound(AudioManager.instance.gameOver);
                GameButtonHandler.instance.gameState = GameButtonHandler.GameState.GameOver;
            }

           
        }
        else if (other.gameObject.tag == Constants.NEWLEVEL)
        {
            // Turning off the collider lets each level trigger spawn just one stage.
            other.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            int rand = Random.Range(0, stages.Length);

            GameObject newobject = Instantiate(stages[rand]);
            // The stage is moved right of its prefab's position by count times 63.5, so with count
            // 1 it shifts 63.5 and with count 4 it shifts 254.
            newobject.transform.position = stages[rand].transform.position + new Vector3(count * 63.5f, 0, 0);
            // With count at 1, 2 and 3 the stage fills slots 0 to 2; from 4 on, the slots shift
            // left and the new stage goes into slot 2.
            if (count <= 3)
            {
                arrayonscene[count - 1] = newobject;
            }
            else
            {
                Destroy(arrayonscene[0].gameObject);
                arrayonscene[0] = arrayonscene[1];
                arrayonscene[1] = arrayonscene[2];
                arrayonscene[2] = newobject;

            }
            count++;
            GameButtonHandler.instance.ChangeSpeedWheel();


        }
    }


    /// <summary>
    /// After a one-second pause, the player is pushed along transform.right, which was copied from
    /// the cannon's rotation.
    /// </summary>
    IEnumerator CanonCoroutine()
    {
        yield return new WaitForSeconds(1.0f);
        AudioManager.instance.PlaySound(AudioManager.instance.canon);
        rig.AddForce(transform.right * 1000);
        Particlesparrot.gameObject.transform.position = this.transform.position + new Vector3(1, 1, 0);
        Particlesparrot.Play();
        
    }

  

    public void DisplayScore()
    {

        ScoreText.text = score.ToString();
    }

}
