/*
 * Simulates the ball's bounce with a hand-made vertical speed that FixedUpdate changes once per
 * physics step, holding at each apex and capping the fall. The ball never goes below a fixed
 * height; a step that would take it lower is handed to the shared DataModel through SetBallTrans
 * instead. Collisions are sorted by tag into bounces, floor breaks, a speed pickup, a loss or a
 * win, and they write break streaks and buff flags into the model. Start must run first, since
 * later steps read the model it fetches.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public Transform trans;
    public Animator animator;
    public Rigidbody rigid;
    public GameObject fallingEffect;
    public ParticleSystem colliderEffect;
    public GameObject accelerateEffect;
    public ParticleSystem diedEffect;
    public ParticleSystem markEffect;
    public AudioSource audioSource;
    /// <summary>
    /// The accelerate sound has its own source, so one-shot sounds assigned to audioSource never
    /// cut it off.
    /// </summary>
    public AudioSource accelerateAudioSource;

    /// <summary>
    /// Speeds are in local units per fixed step, and negative means down: a bounce sets 0.09, each
    /// step adds -0.005, and FixedUpdate clamps the fall at -0.11.
    /// </summary>
    public const float InitSpeedValue = -0.09f;
    public const float speedAccValue = -0.005f;
    public const float maxSpeedValue = -0.11f;
    public const float superMaxSpeedValue = -0.13f;

    /// <summary>
    /// Pinned local position: x and z are rewritten on every moving step, and y is the lowest
    /// height the ball itself reaches.
    /// </summary>
    private const float BALL_X_BOUNDS = 6.42f;
    private const float BALL_Y_BOUNDS = 7.74f;
    private const float BALL_Z_BOUNDS = -28.00f;
    private Vector3 currentSpeed;
    private int accelerateCount;

    private DataModel model;
    private float currentY;
    private bool gameOver;

    private bool win;

    /// <summary>
    /// Steps already spent frozen at an apex; 0 means no hold.
    /// </summary>
    private int pauseCount;

    private void Start()
    {
        model = SingleInstance<DataModel>.Instance;
        model.startGameDelegate += OnStartGame;
        model.revivalGameDelegate += OnRevivalGame;
        Reset();
    }

    public void Reset()
    {
        // Fresh fall from the spawn point: speed -0.09 so the ball starts already falling, with
        // the collider and physics turned back on after a win or loss.
        win = false;
        gameOver = false;
        accelerateCount = 0;
        fallingEffect.SetActive(true);
        accelerateEffect.SetActive(false);
        currentSpeed = new Vector3(0.0f, InitSpeedValue, 0.0f);
        trans.localPosition = new Vector3(BALL_X_BOUNDS, Define.BALL_BORN_Y, Define.BALL_BORN_Z);
        transform.gameObject.GetComponent<CapsuleCollider>().enabled = true;
        transform.gameObject.GetComponent<Rigidbody>().isKinematic = false;
    }

    private void OnStartGame(string levelId)
    {
        Reset();
    }

    private void OnRevivalGame(string levelId)
    {
        // Like Reset, but it resumes from height 10 with a single gravity step of speed and sets
        // breakCount to BREAK_COUNT, so a first contact without the buff breaks its floor, even a
        // danger one.
        win = false;
        model.breakCount = Define.BREAK_COUNT;
        gameOver = false;
        accelerateCount = 0;
        fallingEffect.SetActive(true);
        accelerateEffect.SetActive(false);
        currentSpeed = new Vector3(0.0f, speedAccValue, 0.0f);
        trans.localPosition = new Vector3(BALL_X_BOUNDS, 10.0f, Define.BALL_BORN_Z);
        transform.gameObject.GetComponent<CapsuleCollider>().enabled = true;
        transform.gameObject.GetComponent<Rigidbody>().isKinematic = false;
    }

    private void FixedUpdate()
    {
        if (gameOver)
        {
            StopAccelerateSound();
            fallingEffect.SetActive(false);
            accelerateEffect.SetActive(false);
            fallingEffect.SetActive(false);
            return;
        }

        // Apex: the speed is positive but one more gravity step would reach zero. A bounce of 0.09
        // lands here after about 17 steps of rising; the speed is zeroed and the hold begins.
        if (currentSpeed.y > 0.0f && currentSpeed.y + speedAccValue <= 0.0f)
        {
            pauseCount = 1;
            currentSpeed.y = 0.0f;
            return;
        }

        // The apex step sets 1, the next three steps raise it to 4 and return, and the one after
        // clears it, so the ball stands still for four steps.
        if (0 < pauseCount && pauseCount <= 4)
        {
            if (pauseCount < 4)
            {
                pauseCount++;
                return;
            }
            else
            {
                pauseCount = 0;
            }
        }

        // From the apex the speed reaches -0.09 after 18 steps and the -0.11 cap after 22.
        currentSpeed.y += speedAccValue;

        if (currentSpeed.y <= maxSpeedValue)
        {
            currentSpeed.y = maxSpeedValue;
        }

        EffectHandler();

        bool breakFloor = false;

        // Past the bound, the whole step goes to the model with breakFloor true and the ball stays
        // at 7.74. Example: at 7.80 with speed -0.11, currentY 7.69 is reported and the ball is
        // placed at 7.74.
        currentY = trans.localPosition.y + currentSpeed.y;
        if (currentY < BALL_Y_BOUNDS)
        {
            model.SetBallTrans(currentY, currentSpeed, true);
            currentY = BALL_Y_BOUNDS;
            breakFloor = true;
        }

        Vector3 startPos = transform.position;
        // Velocity is the world-space offset to a point currentSpeed.y units along the ball's
        // local z axis, so it follows the ball's rotation and scale.
        Vector3 endPos = transform.TransformPoint(new Vector3(0,0, currentSpeed.y));
        rigid.velocity = endPos - startPos;

        trans.localPosition = new Vector3(BALL_X_BOUNDS, currentY, BALL_Z_BOUNDS);

        model.ballY = trans.localPosition.y;

        if (!breakFloor)
        {
            model.SetBallTrans(BALL_Y_BOUNDS, Vector3.zero, true);
        }
    }

    /// <summary>
    /// This only acts while falling without the buff. Between -0.09 and -0.11 the accelerate trail
    /// replaces the falling one once breakCount exceeds 2, faster falls always get it, and slower
    /// falls get the falling trail. The accelerate sound starts and stops with its trail.
    /// </summary>
    private void EffectHandler()
    {
        if (currentSpeed.y < 0.0f && !model.haveAccelerateBuff)
        {
            if (currentSpeed.y <= InitSpeedValue && currentSpeed.y >= maxSpeedValue)
            {
                if (model.breakCount > 2)
                {
                    if (fallingEffect.activeSelf)
                    {
                        fallingEffect.SetActive(false);
                    }

                    if (!accelerateEffect.activeSelf)
                    {
                        accelerateEffect.SetActive(true);
                        PlayAccelerateSound("accelerate");
                    }
                }
                else
                {
                    if (accelerateEffect.activeSelf)
                    {
                        accelerateEffect.SetActive(false);
                        StopAccelerateSound();
                    }

                    if (!fallingEffect.activeSelf)
                    {
                        fallingEffect.SetActive(true);
                    }
                    fallingEffect.transform.localScale = new Vector3(0.4f, 0.5f, 0.45f);
                }
            }
            else if (currentSpeed.y < maxSpeedValue)
            {
                if (fallingEffect.activeSelf)
                {
                    fallingEffect.SetActive(false);
                }

                if (!accelerateEffect.activeSelf)
                {
                    accelerateEffect.SetActive(true);
                    PlayAccelerateSound("accelerate");
                }
            }
            else
            {
                if (accelerateEffect.activeSelf)
                {
                    accelerateEffect.SetActive(false);
                    StopAccelerateSound();
                }

                if (!fallingEffect.activeSelf)
                {
                    fallingEffect.SetActive(true);
                    fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);
                }
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (gameOver)
        {
            return;
        }

        // Contacts with the floor just broken are ignored; the name comes from the hit object's
        // grandparent, so every collider reached here needs two parent levels.
        if (model.breakFloorName == collision.gameObject.transform.parent.parent.name)
        {
            return;
        }

        // The tag picks the outcome: a danger piece counts as safe under the buff or once the
        // streak reaches BREAK_COUNT, and other tags are ignored.
        if (collision.collider.tag == "accelerate")
        {
            AccelerateCollider(collision.collider.gameObject);
        }
        else if (collision.collider.tag == "bottom")
        {
            BottomCollider();
        }
        else if (collision.collider.tag == "danger")
        {
            if (model.haveAccelerateBuff || model.breakCount >= Define.BREAK_COUNT)
            {
                SafeCollider(collision);
            }
            else
            {
                DangerCollider();
            }
            
        }
        else if(collision.collider.tag == "safe")
        {
            SafeCollider(collision);
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        
    }

    private void OnCollisionStay(Collision collision)
    {
        
    }

    /// <summary>
    /// Under the buff there is no bounce: the streak is cleared and each newly touched floor is
    /// broken through breakdownDelegate until accelerateFloor reaches ACCELERATE_FLOOR, when the
    /// buff ends and the ball bounces. The name check stops one floor from being broken twice.
    /// </summary>
    private void SafeCollider(Collision collision)
    {
        if (model.haveAccelerateBuff)
        {
            model.breakCount = 0;

            if (model.accelerateFloor < Define.ACCELERATE_FLOOR)
            {
                string name = collision.collider.gameObject.transform.parent.parent.name;
                if (model.breakFloorName != name)
                {
                    model.breakFloorName = name;
                    model.breakdownDelegate();
                }
            }
            else
            {
                model.accelerateFloor = 0;
                model.haveAccelerateBuff = false;
                currentSpeed.y = 0.09f;
                animator.Play("balling", 0, 0.0f);
                if (accelerateEffect.activeSelf)
                {
                    accelerateEffect.SetActive(false);
                    StopAccelerateSound();
                }

                if (!fallingEffect.activeSelf)
                {
                    fallingEffect.SetActive(true);
                }
                fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);
                colliderEffect.transform.localPosition = transform.localPosition;
                markEffect.transform.localPosition = transform.localPosition;
                colliderEffect.Play();
                markEffect.Play();
            }
            
        }
        else
        {
            currentSpeed.y = 0.09f;
            animator.Play("balling", 0, 0.0f);
            if (accelerateEffect.activeSelf)
            {
                accelerateEffect.SetActive(false);
                StopAccelerateSound();
            }

            if (!fallingEffect.activeSelf)
            {
                fallingEffect.SetActive(true);
            }
            fallingEffect.transform.localScale = new Vector3(0.5f, 0.5f, 0.15f);
            colliderEffect.transform.localPosition = transform.localPosition;
            markEffect.transform.localPosition = transform.localPosition;
            colliderEffect.Play();
            markEffect.Play();

            // A streak of BREAK_COUNT or more floors passed without bouncing makes this bounce
            // also break the floor it hit; the streak is cleared either way.
            if (model.breakCount >= Define.BREAK_COUNT)
            {
                string name = collision.collider.gameObject.transform.parent.parent.name;
                if (model.breakFloorName != name)
                {
                    model.breakFloorName = name;
                    model.breakdownDelegate();
                }
            }
            else
            {
                PlaySound("normalcollider");
            }
            
            model.breakCount = 0;
        }
        
    }

    /// <summary>
    /// A loss: turning the collider off stops further contacts, the burst takes the level's danger
    /// color, and gameOver halts FixedUpdate's movement.
    /// </summary>
    private void DangerCollider()
    {
        currentSpeed.y = 0.09f;
        transform.gameObject.GetComponent<CapsuleCollider>().enabled = false;
        diedEffect.transform.localPosition = transform.localPosition;
        var mainModule = diedEffect.main;
        mainModule.startColor = model.dangerColors[model.colorIndex];
        diedEffect.Play();
        gameOver = true;
        win = false;
        model.GameOver(false);
        animator.Play("balling", 0, 0.0f);
        PlaySound("gameover");
    }

    /// <summary>
    /// A win: as a loss, but the rigidbody also turns kinematic, the burst is white and GameOver
    /// gets true.
    /// </summary>
    private void BottomCollider()
    {
        currentSpeed.y = 0.09f;
        transform.gameObject.GetComponent<CapsuleCollider>().enabled = false;
        transform.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        diedEffect.transform.localPosition = transform.localPosition;

        var mainModule = diedEffect.main;
        mainModule.startColor = Color.white;

        diedEffect.Play();
        gameOver = true;
        win = true;
        model.GameOver(true);
        animator.Play("balling", 0, 0.0f);

        AudioClip clip = SingleInstance<ResourceManager>.Instance.LoadSound("victory");
        audioSource.clip = clip;
        audioSource.Play();
        PlaySound("victory");
    }

    /// <summary>
    /// Grants the buff at the -0.11 cap with accelerateFloor restarted. The score multiplier starts
    /// from the current streak, at least 1, so breakCount 0 gives 1 and breakCount 3 gives 3.
    /// </summary>
    private void AccelerateCollider(GameObject go)
    {
        accelerateCount++;
        if (!accelerateEffect.activeSelf)
        {
            accelerateEffect.SetActive(true);
            PlayAccelerateSound("accelerate");
        }
        
        if (fallingEffect.activeSelf)
        {
            fallingEffect.SetActive(false);
        }

        model.haveAccelerateBuff = true;
        model.accelerateFloor = 0;

        model.accelerateNotCollider = model.breakCount == 0 ? 1 : model.breakCount;

        currentSpeed.y = maxSpeedValue;
        Destroy(go);
        animator.Play("balling", 0, 0.0f);
        PlaySound("radish");
    }

    private void CoverHandler()
    {
    }

    /// <summary>
    /// Each call replaces audioSource's clip, cutting off any sound still playing on it.
    /// </summary>
    private void PlaySound(string sound)
    {
        AudioClip clip = SingleInstance<ResourceManager>.Instance.LoadSound(sound);
        audioSource.clip = clip;
        audioSource.Play();
    }

    private void PlayAccelerateSound(string sound)
    {
        AudioClip clip = SingleInstance<ResourceManager>.Instance.LoadSound(sound);
        accelerateAudioSource.clip = clip;
        accelerateAudioSource.Play();
    }

    private void StopAccelerateSound()
    {
        accelerateAudioSource.Stop();
    }
}
