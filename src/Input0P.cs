/*
 * Runs a match with no human player: Escape or a touch on the menu button pauses, and while
 * cpuAlive is set two independent timers press and release jump for players 1 and 2. Each timer
 * alternates a wait phase and a hold phase, each phase arming the next, so jumping continues for
 * as long as cpuAlive stays true. FaceOff starts the CPU; ResetStates only releases both jumps.
 */
using System;
using UnityEngine;

public class Input0P : MonoBehaviour
{
    private Controls controls;
    private SoundMaster soundMaster;
    private Transform menuBtn;

    public bool cpuAlive;

    /// <summary>
    /// Seconds before P1's CPU presses jump; while it is above zero the hold timer below is frozen.
    /// </summary>
    private float cpuWait;
    private float cpuDur;
    private float cpuWait2;
    private float cpuDur2;

    private RaycastHit2D hit;

    void Awake()
    {
        controls = GetComponent<Controls>();
        soundMaster = GetComponent<SoundMaster>();
        menuBtn = GameObject.Find("MenuBtn").transform;

        // FaceOff replaces these waits with its own shorter range.
        cpuWait = UnityEngine.Random.Range(0.75f, 1.25f);
        cpuWait2 = UnityEngine.Random.Range(0.75f, 1.25f);
    }

    // Update is called once per frame
    void Update()
    {
        // PC-only pause
        // ----------------------------------------
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            soundMaster.PlaySoundEffect(3);
            controls.PauseGame();
        }
        // ----------------------------------------

        // Mobile buttons
        // ----------------------------------------
        for (int i = 0; i < Input.touches.Length; i++)
        {
            // A Vector2.zero direction makes this a point test: it returns the collider under the
            // touch, or a null transform over empty space.
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[i].position), Vector2.zero);

            if (hit.transform == menuBtn)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    soundMaster.PlaySoundEffect(3);
                    controls.PauseGame();
                }
            }
        }
        // ----------------------------------------

        // CPU logic
        // ----------------------------------------
        if (cpuAlive == true)
        {
            // Cpu for p1
            if (cpuWait > 0.0f)
            {
                cpuWait -= Time.deltaTime;
                // Example: cpuWait 0.01 with a 0.016 s frame drops to -0.006, so this frame
                // presses jump and sets a 0.2–1.5 s hold; the hold starts counting next frame.
                if (cpuWait <= 0.0f)
                {
                    cpuDur = UnityEngine.Random.Range(0.2f, 1.5f);
                    controls.DoubleJump(1);
                }
            }
            else if (cpuDur > 0.0f)
            {
                cpuDur -= Time.deltaTime;
                if (cpuDur <= 0.0f)
                {
                    // Re-arming the wait keeps the cycle going; with both timers at or below zero
                    // this CPU would stop acting.
                    cpuWait = UnityEngine.Random.Range(0.2f, 0.5f);
                    controls.ResetJump(1);
                }
            }

            // Cpu for p2
            if (cpuWait2 > 0.0f)
            {
                cpuWait2 -= Time.deltaTime;
                if (cpuWait2 <= 0.0f)
                {
                    cpuDur2 = UnityEngine.Random.Range(0.2f, 1.5f);
                    controls.DoubleJump(2);
                }
            }
            else if (cpuDur2 > 0.0f)
            {
                cpuDur2 -= Time.deltaTime;
                if (cpuDur2 <= 0.0f)
                {
                    cpuWait2 = UnityEngine.Random.Range(0.2f, 0.5f);
                    controls.ResetJump(2);
                }
            }
        }
        // ----------------------------------------

    }

    public void ResetStates()
    {
        // p1
        controls.ResetJump(1);

        // p2
        controls.ResetJump(2);
    }

    public void FaceOff()
    {
        // p1
        controls.ResetJump(1);

        // p2
        controls.ResetJump(2);

        // CPU enters the game
        cpuAlive = true;
        // Both CPUs can make their first jump 0.1 to 1.2 s after the face-off.
        cpuWait = UnityEngine.Random.Range(0.1f, 1.2f);
        cpuWait2 = UnityEngine.Random.Range(0.1f, 1.2f);
    }
}
