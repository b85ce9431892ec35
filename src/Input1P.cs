/*
 * Runs a one-human match: player 1 jumps with the D key or by holding the P1 button, Escape or the
 * menu button pauses, and a CPU drives player 2 with a wait/hold timer cycle. FaceOff starts the
 * CPU and picks one of three timing strategies, which CPUJump uses to size each hold and each
 * wait. While cpuFacingOff is set, every player 1 press cuts the CPU's wait to 0.05–0.15 s, so
 * player 2 answers almost at once.
 */
using System;
using UnityEngine;

public class Input1P : MonoBehaviour
{
    private Controls controls;
    private SoundMaster soundMaster;
    private Transform p1Btn;
    private Transform menuBtn;

    /// <summary>
    /// Finger id holding the P1 button, or -1 when none; it lets a finger that slides off the
    /// button release the jump.
    /// </summary>
    private int p1BtnTouch = -1;

    public bool cpuAlive;
    public bool cpuFacingOff;

    private float cpuWait;
    private float cpuDur;
    /// <summary>
    /// 0, 1 or 2, set by FaceOff; selects the ranges used in CPUJump.
    /// </summary>
    private int cpuStrategy;

    private RaycastHit2D hit;

    void Awake()
    {
        controls = GetComponent<Controls>();
        soundMaster = GetComponent<SoundMaster>();
        p1Btn = GameObject.Find("P1Btn").transform;
        menuBtn = GameObject.Find("MenuBtn").transform;

        cpuWait = UnityEngine.Random.Range(0.75f, 1.25f);
    }

    // Update is called once per frame
    void Update()
    {
        // PC-only input
        // ----------------------------------------
        // Menu
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            soundMaster.PlaySoundEffect(3);
            controls.PauseGame();
        }

        // Jumps
        if (Input.GetKeyDown("d"))
        {
            controls.DoubleJump(1);
            if (cpuFacingOff == true)
            {
                // If the CPU was mid-hold, a positive cpuWait sends the next frames back to the
                // wait branch, so about 0.05–0.15 s later CPUJump picks a new hold and
                // DoubleJump(2) fires again.
                cpuWait = UnityEngine.Random.Range(0.05f, 0.15f);
            }
        }
        else if (Input.GetKeyUp("d"))
        {
            p1BtnTouch = -1;
            controls.ResetJump(1);
        }
        // ----------------------------------------

        // Mobile buttons
        // ----------------------------------------
        for (int i = 0; i < Input.touches.Length; i++)
        {
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[i].position), Vector2.zero);

            if (hit.transform == p1Btn)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // A touch press counts only once controls.p1BtnTimer is zero or below.
                    if (controls.p1BtnTimer <= 0.0f)
                    {
                        p1BtnTouch = Input.GetTouch(i).fingerId;
                        controls.DoubleJump(1);
                        if (cpuFacingOff == true)
                        {
                            cpuWait = UnityEngine.Random.Range(0.05f, 0.15f);
                        }
                    }
                }
                else if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                {
                    p1BtnTouch = -1;
                    controls.ResetJump(1);
                }
            }
            else if (hit.transform == menuBtn)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    soundMaster.PlaySoundEffect(3);
                    controls.PauseGame();
                }
            }
            else if (p1BtnTouch == Input.touches[i].fingerId)
            {
                // Reached when the tracked finger is over neither button, so dragging off the P1
                // button acts like lifting it.
                p1BtnTouch = -1;
                controls.ResetJump(1);
            }
        }
        // ----------------------------------------

        // CPU logic
        // ----------------------------------------
        if (cpuAlive == true)
        {
            // Cpu for p2
            if (cpuWait > 0.0f)
            {
                cpuWait -= Time.deltaTime;
                if (cpuWait <= 0.0f)
                {
                    // CPUJump(0) sizes the hold that starts now; CPUJump(1) below sizes the next
                    // wait.
                    CPUJump(0);
                    controls.DoubleJump(2);
                }
            }
            else if (cpuDur > 0.0f)
            {
                cpuDur -= Time.deltaTime;
                if (cpuDur <= 0.0f)
                {
                    CPUJump(1);
                    controls.ResetJump(2);
                }
            }
        }
        // ----------------------------------------
    }

    /// <summary>
    /// Releases both jumps and forgets the tracked finger; the CPU timers and cpuAlive are left
    /// running.
    /// </summary>
    public void ResetStates()
    {
        // p1
        p1BtnTouch = -1;
        controls.ResetJump(1);

        // p2
        controls.ResetJump(2);
    }

    /// <summary>
    /// Only player 2's jump is released here; player 1's state is left as it is.
    /// </summary>
    public void FaceOff()
    {
        // p2
        controls.ResetJump(2);

        // CPU Strategy
        cpuAlive = true;
        cpuFacingOff = true;
        // Integer Range excludes its upper bound, so this is a coin flip: a long 1.1–1.5 s first
        // wait, or anything from 0.2 to 1.5 s.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            cpuWait = UnityEngine.Random.Range(1.1f, 1.5f);
        }
        else
        {
            cpuWait = UnityEngine.Random.Range(0.2f, 1.5f);
        }
        // Gives 0, 1 or 2, the three cases CPUJump handles.
        cpuStrategy = UnityEngine.Random.Range(0, 3);
    }

    /// <summary>
    /// Example, strategy 1: when the wait ends the hold becomes 0.15–0.5 s, and when the hold ends
    /// the next wait becomes 0.1–0.4 s. Only strategies 0, 1 and 2 set a timer.
    /// </summary>
    private void CPUJump(int waitOrDur)
    {
        if (waitOrDur == 0) // Wait
        {
            if (cpuStrategy == 0) // Funny
            {
                cpuDur = UnityEngine.Random.Range(0.15f, 0.8f);
            }
            else if (cpuStrategy == 1) // Fast
            {
                cpuDur = UnityEngine.Random.Range(0.15f, 0.5f);
            }
            else if (cpuStrategy == 2) // Careful
            {
                cpuDur = UnityEngine.Random.Range(0.4f, 1.0f);
            }
        }
        else // Dur
        {
            if (cpuStrategy == 0) // Funny
            {
                cpuWait = UnityEngine.Random.Range(0.1f, 0.5f);
            }
            else if (cpuStrategy == 1) // Fast
            {
                cpuWait = UnityEngine.Random.Range(0.1f, 0.4f);
            }
            else if (cpuStrategy == 2) // Careful
            {
                cpuWait = UnityEngine.Random.Range(0.2f, 0.5f);
            }
        }
    }
}
