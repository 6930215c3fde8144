/*
 * Runs a small shooting game from one Unity component: a menu for picking one of two shooters and
 * one of three enemies, a timed round in which mouse movement turns a hand object and left-clicks
 * cast a ray from it at the enemy's body colliders, and an ending that plays an enemy reaction
 * based on how many body parts were hit. Update and Button share all state through fields. Update
 * forwards each click on a collider tagged "Button" to Button, which changes the selection indices
 * or starts or resets a round. A round runs in a fixed order: Start sets isCount and CountDown,
 * expiry sets EndStart, Update switches to the end timer (isEnd), fires the reaction once, and
 * when that timer runs out shows the retry button and clears the hit tracking. Update does nothing
 * while isGameStart is false.
 */
using UnityEngine;

public class MainControl : MonoBehaviour
{
    public bool isGameStart;

    /// <summary>
    /// Kept in 0..1 by the SPast/SNext wrap; indexes selectShooter, ShootSound and PlayerHand, and
    /// picks which shoot animator and playShooter sprites are used.
    /// </summary>
    public int ShooterWho;
    /// <summary>
    /// Kept in 0..2 by the EPast/ENext wrap; indexes selectEnemy, EnemyAni, playEnemy and
    /// ColliderType, and picks which EN*Sound array plays.
    /// </summary>
    public int EnemyWho;

    public GameObject[] selectShooter;
    public GameObject[] selectEnemy;
    public GameObject playHand;
    /// <summary>
    /// Shooter 0 shows only element 0 and shooter 1 shows elements 1 to 3, so this needs at least
    /// four entries.
    /// </summary>
    public SpriteRenderer[] playShooter;
    public GameObject[] playEnemy;
    public Sprite[] PlayerHand;

    public GameObject ChracterPos;
    public GameObject EnemyPos;
    public GameObject playEnemyPos;
    public GameObject othersPos;


    /// <summary>
    /// Pointer position from the previous frame; Update only uses the change between frames, not
    /// the absolute position.
    /// </summary>
    private Vector3 pastMousePosition;
    private Vector3 nowMousePosition;

    /// <summary>
    /// HorizonFix scales the vertical (y) mouse change into rotation about X, and VerticalFix
    /// scales the horizontal (x) change into rotation about Y.
    /// </summary>
    public float HorizonFix;
    public float VerticalFix;

    public GameObject HandObj;
    public SpriteRenderer HandSprite;

    /// <summary>
    /// Each flag marks Body1, Body2 or Body3 as already hit this round, so repeated hits on one
    /// part count once and Clears stays in 0..3.
    /// </summary>
    private bool Clear1;
    private bool Clear2;
    private bool Clear3;
    private int Clears;

    /// <summary>
    /// Seconds remaining, shared by the round timer and later the end timer; CountSet is the round
    /// length copied in by Start.
    /// </summary>
    public float CountDown;
    public int CountSet;
    /// <summary>
    /// True only while the round timer runs, and clicks fire the hand ray only while it is set.
    /// </summary>
    private bool isCount;

    /// <summary>
    /// Digit sprites indexed by digit value, used for the tens and units of the countdown.
    /// </summary>
    public Sprite[] Number;
    public SpriteRenderer Count1;
    public SpriteRenderer Count2;

    public GameObject RetryButton;
    private bool EndStart;
    public Animator EndCameraAni;
    public float EndTime;
    private bool isEnd;
    private bool isReact;
    public Animator[] EnemyAni;
    public Animator DoorAni;

    /// <summary>
    /// Both are set to 1.1 on a hit or shot, passed to animators every frame, and count down until
    /// they drop just below zero.
    /// </summary>
    private float hurtTime;
    private float shootTime;
    public Animator tempHurt;
    public Animator ShootAni1;
    public Animator ShootAni2;

    public AudioSource[] ShootSound; 
    public AudioSource[] UISound;
    public AudioSource[] EN1Sound;
    public AudioSource[] EN2Sound;
    public AudioSource[] EN3Sound;

    public GameObject[] ColliderType;
    void Update()
    {
        if (isGameStart)
        {
            nowMousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y));

            if (pastMousePosition != nowMousePosition)
            {

                // Rotate uses the hand's local axes. For example, a 0.5 unit upward move with
                // HorizonFix 10 turns the hand 5 degrees about its X axis.
                HandObj.transform.Rotate(HorizonFix * (nowMousePosition.y - pastMousePosition.y), VerticalFix * (nowMousePosition.x - pastMousePosition.x), 0);


            }
            pastMousePosition = nowMousePosition;
            // Pitch and yaw applied in local space add up to roll over time, so zeroing the Euler
            // z each frame keeps the hand upright.
            Vector3 handAngles = HandObj.transform.rotation.eulerAngles;
            handAngles.z = 0.0f;
            HandObj.transform.rotation = Quaternion.Euler(handAngles);


            if (Input.GetMouseButtonDown(0))
            {
                if (isCount)
                {
                    // The shot animation and sound start on every click during the round, whether
                    // or not the ray hits anything.
                    shootTime = 1.1f;
                    ShootSound[ShooterWho].Play();
                    // The ray leaves the hand's position along its negative local Z axis, so the
                    // hand's rotation alone decides the aim.
                    Ray ray = new Ray(HandObj.transform.position, -HandObj.transform.forward);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {

                        // Only colliders tagged EnemyBody score, and the collider's name decides
                        // which of the three parts was hit.
                        if (hit.collider.tag == "EnemyBody")
                        {
                            print("Hit " + hit.collider.name);
                            // The three blocks differ only in their flag. Each part raises Clears
                            // once and plays element 0 of the current enemy's sound array.
                            if (hit.collider.name == "Body1" && Clear1 == false)
                            {
                                Clear1 = true;
                                Clears++;
                                switch (EnemyWho)
                                {
                                    case 0:                                        
                                        EN1Sound[0].Play();
                                        break;
                                    case 1:
                                        EN2Sound[0].Play();
                                        break;
                                    case 2:
                                        EN3Sound[0].Play();
                                        break;
                                }
                            }
                            if (hit.collider.name == "Body2" && Clear2 == false)
                            {
                                Clear2 = true;
                                Clears++;
                                switch (EnemyWho)
                                {
                                    case 0:
                                        EN1Sound[0].Play();
                                        break;
                                    case 1:
                                        EN2Sound[0].Play();
                                        break;
                                    case 2:
                                        EN3Sound[0].Play();
                                        break;
                                }
                            }
                            if (hit.collider.name == "Body3" && Clear3 == false)
                            {
                                Clear3 = true;
                                Clears++;
                                switch (EnemyWho)
                                {
                                    case 0:
                                        EN1Sound[0].Play();
                                        break;
                                    case 1:
                                        EN2Sound[0].Play();
                                        break;
                                    case 2:
                                        EN3Sound[0].Play();
                                        break;
                                }
                            }
                            
                            // Set on every EnemyBody hit, including a repeat hit on a part that
                            // has already been counted.
                            hurtTime = 1.1f;

                        }
                    }
                }

                // This second ray goes from the camera through the pointer and runs on every
                // click, even outside a round, so one click during play can both shoot and press a
                // button.
                Ray rayB = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitB;
                if (Physics.Raycast(rayB, out hitB))
                {
                    if (hitB.collider.tag == "Button")
                    {
                        print("Button " + hitB.collider.name);
                        Button(hitB.collider.name);
                    }

                }



            }
            // The loop bounds are fixed at 2 shooters and 3 enemies. The chosen one is moved to
            // its display spot each frame and the rest are parked at othersPos.
            for (int i = 0; i < 2; i++)
            {
                if (i == ShooterWho)
                {
                    selectShooter[i].transform.position = ChracterPos.transform.position;
                }
                else
                {
                    selectShooter[i].transform.position = othersPos.transform.position;
                }

            }
            for (int i = 0; i < 3; i++)
            {
                if (i == EnemyWho)
                {
                    selectEnemy[i].transform.position = EnemyPos.transform.position;
                }
                else
                {
                    selectEnemy[i].transform.position = othersPos.transform.position;
                }
            }
            tempHurt.SetFloat("isHurt", hurtTime);
            // Only the selected shooter's animator receives shootTime, so the other one keeps
            // whatever value it last had.
            if (ShooterWho == 0)
            {
                ShootAni1.SetFloat("State", shootTime);
            }
            else
            {
                ShootAni2.SetFloat("State", shootTime);
            }
            // Decrementing stops once the value goes negative, so it ends somewhere between minus
            // one frame's deltaTime and zero.
            if (hurtTime >= 0)
            {
                hurtTime -= Time.deltaTime;
            }
            if (shootTime >= 0)
            {
                shootTime -= Time.deltaTime;
            }

            if (isCount)
            {
                CountDown -= Time.deltaTime;
                // Expiry hands control to the end block below through EndStart. The digits are
                // still redrawn this same frame, usually as 00.
                if (CountDown <= 0)
                {
                    isCount = false;
                    EndStart = true;
                }
                // The shown value is Floor(CountDown)+1, rounded up to whole seconds. CountDown
                // 12.3 gives 13: tens Number[1], units Number[3]. This only works while that value
                // stays below 100.
                Count1.sprite = Number[(int)Mathf.Floor((Mathf.Floor(CountDown) + 1) / 10)];
                Count2.sprite = Number[(int)((Mathf.Floor(CountDown) + 1) % 10)];
            }
            // Runs once per round because isEnd is set here. Each case moves the end camera and
            // reuses CountDown as the end timer, starting at EndTime.
            if (EndStart && !isEnd)
            {
                print("Result=" + Clears);
                switch (EnemyWho)
                {
                    case 0:

                        EndCameraAni.SetBool("isCameraMove", true);
                        CountDown = EndTime;
                        isEnd = true;
                        break;
                    case 1:
                        EndCameraAni.SetBool("isCameraMove", true);
                        CountDown = EndTime;
                        isEnd = true;
                        break;
                    case 2:

                        EndCameraAni.SetBool("isCameraMove", true);
                        CountDown = EndTime;
                        isEnd = true;
                        break;
                }

            }
            if (isEnd)
            {

                // Also runs on the same frame the end timer is set, so the timer starts one
                // frame's deltaTime below EndTime.
                CountDown -= Time.deltaTime;
                // The reaction starts once the end timer has run one second below EndTime, which
                // leaves the camera move a second to play first. isReact lets it play only once.
                if (CountDown <= EndTime - 1f && !isReact)
                {
                    isReact = true;
                    // The reaction depends on the hit count. 3 gives DieStep 1 and sound[4], 1 or
                    // 2 gives DieStep 2 and sound[3], and 0 gives DieStep 3 and sound[2]. For
                    // example, hitting Body1 and Body3 gives Clears 2, so DieStep 2. Each EN*Sound
                    // array needs at least five entries.
                    if(Clears >=3)
                    {
                        EnemyAni[EnemyWho].SetInteger("DieStep", 1);
                        switch (EnemyWho)
                        {
                            case 0:
                                EN1Sound[4].Play();
                                break;
                            case 1:
                                EN2Sound[4].Play();
                                break;
                            case 2:
                                EN3Sound[4].Play();
                                break;

                        }
                    }
              
                    else if (Clears >=1 && Clears <3)
                    {
                        EnemyAni[EnemyWho].SetInteger("DieStep", 2);
                        switch (EnemyWho)
                        {
                            case 0:
                                EN1Sound[3].Play();
                                break;
                            case 1:
                                EN2Sound[3].Play();
                                break;
                            case 2:
                                EN3Sound[3].Play();
                                break;

                        }
                    }
                    else
                    {
                        EnemyAni[EnemyWho].SetInteger("DieStep", 3);
                        switch (EnemyWho)
                        {
                            case 0:
                                EN1Sound[2].Play();
                                break;
                            case 1:
                                EN2Sound[2].Play();
                                break;
                            case 2:
                                EN3Sound[2].Play();
                                break;

                        }
                    }
                }
                // When the end timer runs out, the retry button appears and the end flags and hit
                // tracking are cleared, so the next Start scores from zero. DieStep stays as set
                // until Start resets it.
                if(CountDown <= 0)
                {
                    RetryButton.SetActive(true);
                    isEnd = false;
                    isReact = false;
                    EndStart = false;
                    Clears = 0;
                    Clear1 = false;
                    Clear2 = false;
                    Clear3 = false;
                }
            }

        }
    }
    /// <summary>
    /// Dispatches on the clicked collider's name. A name not listed here does nothing.
    /// </summary>
    void Button(string ButtonName)
    {
        switch (ButtonName)
        {
            case "StartButton":
                UISound[1].Play();
                DoorAni.SetBool("isOpen", true);
                // Starts the round timer. Shooting becomes possible from the next click, because
                // Update checks isCount before the button ray runs.
                CountDown = CountSet;
                isCount = true;
                RetryButton.SetActive(false);
                //扳機選角
                if (ShooterWho == 0)
                {
                    playShooter[0].enabled = true;
                    playShooter[1].enabled = false;
                    playShooter[2].enabled = false;
                    playShooter[3].enabled = false;
                }
                else
                {
                    playShooter[0].enabled = false;
                    playShooter[1].enabled = true;
                    playShooter[2].enabled = true;
                    playShooter[3].enabled = true;
                }

                //敵人選角
                EnemyAni[0].SetInteger("DieStep", 0);
                EnemyAni[1].SetInteger("DieStep", 0);
                EnemyAni[2].SetInteger("DieStep", 0);

                // Every enemy's DieStep has just been reset to 0. Next, only the chosen enemy is
                // placed at playEnemyPos and the other two are parked at othersPos.
                if (EnemyWho == 0)
                {
                    playEnemy[0].transform.position = playEnemyPos.transform.position;
                    playEnemy[1].transform.position = othersPos.transform.position;
                    playEnemy[2].transform.position = othersPos.transform.position;
                }
                if (EnemyWho == 1)
                {
                    playEnemy[1].transform.position = playEnemyPos.transform.position;
                    playEnemy[0].transform.position = othersPos.transform.position;
                    playEnemy[2].transform.position = othersPos.transform.position;
                }
                if (EnemyWho == 2)
                {
                    playEnemy[2].transform.position = playEnemyPos.transform.position;
                    playEnemy[1].transform.position = othersPos.transform.position;
                    playEnemy[0].transform.position = othersPos.transform.position;
                }

                // The hand sprite follows the chosen shooter, so PlayerHand needs an entry for
                // each shooter index.
                HandSprite.sprite = PlayerHand[ShooterWho];
                // Only the chosen enemy's collider set stays active, so the hand ray can only hit
                // that enemy's Body1 to Body3.
                switch (EnemyWho)
                {
                    case 0:
                        ColliderType[0].SetActive(true);
                        ColliderType[1].SetActive(false);
                        ColliderType[2].SetActive(false);
                        break;
                    case 1:
                        ColliderType[0].SetActive(false);
                        ColliderType[1].SetActive(true);
                        ColliderType[2].SetActive(false);
                        break;
                    case 2:
                        ColliderType[0].SetActive(false);
                        ColliderType[1].SetActive(false);
                        ColliderType[2].SetActive(true);
                        break;
                }

                break;
            // Retry only moves the camera back and closes the door. A new round needs Start again,
            // which also hides the retry button.
            case "RetryButton":
                UISound[1].Play();
                EndCameraAni.SetBool("isCameraMove", false);
                DoorAni.SetBool("isOpen", false);
                break;
            case "SPast":
                UISound[0].Play();
                // Wraps within 0..1: going back from 0 gives -1, which becomes 1.
                ShooterWho--;
                if (ShooterWho < 0)
                {
                    ShooterWho = 1;
                }
                break;
            case "SNext":
                UISound[0].Play();
                ShooterWho++;
                if (ShooterWho > 1)
                {
                    ShooterWho = 0;
                }
                break;
            case "EPast":
                UISound[0].Play();
                EnemyWho--;
                if (EnemyWho < 0)
                {
                    EnemyWho = 2;
                }
                break;
            case "ENext":
                UISound[0].Play();
                // Wraps within 0..2: going forward from 2 gives 3, which becomes 0.
                EnemyWho++;
                if (EnemyWho > 2)
                {
                    EnemyWho = 0;
                }
                break;
        }
    }
    void playAudio(string callAudio)
    {
        playAudio(callAudio);
    }

}
