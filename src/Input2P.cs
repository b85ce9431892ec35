/*
 * Runs a two-human match on a touch screen: each player holds their own button to jump, and Escape
 * or the menu button pauses. Each button remembers the finger that pressed it, so lifting,
 * cancelling or sliding that finger off releases that player's jump. ResetStates releases both
 * jumps and clears the tracked fingers.
 */
using UnityEngine;

public class Input2P : MonoBehaviour
{
    private Controls controls;
    private SoundMaster soundMaster;
    private Transform p1Btn;
    private Transform p2Btn;
    private Transform menuBtn;

    /// <summary>
    /// Finger ids now holding the P1 and P2 buttons, -1 when free.
    /// </summary>
    private int p1BtnTouch = -1;
    private int p2BtnTouch = -1;

    private RaycastHit2D hit;

    void Awake()
    {
        controls = GetComponent<Controls>();
        soundMaster = GetComponent<SoundMaster>();
        p1Btn = GameObject.Find("P1Btn").transform;
        p2Btn = GameObject.Find("P2Btn").transform;
        menuBtn = GameObject.Find("MenuBtn").transform;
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
            // The zero direction makes the cast a point test under the touch; over empty space the
            // hit transform is null.
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[i].position), Vector2.zero);

            if (hit.transform == p1Btn)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // A press is accepted only when this player's button timer in Controls is zero
                    // or below.
                    if (controls.p1BtnTimer <= 0.0f)
                    {
                        p1BtnTouch = Input.GetTouch(i).fingerId;
                        controls.DoubleJump(1);
                    }
                }
                else if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                {
                    p1BtnTouch = -1;
                    controls.ResetJump(1);
                }
            }
            else if (hit.transform == p2Btn)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    if (controls.p2BtnTimer <= 0.0f)
                    {
                        p2BtnTouch = Input.GetTouch(i).fingerId;
                        controls.DoubleJump(2);
                    }
                }
                else if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                {
                    p2BtnTouch = -1;
                    controls.ResetJump(2);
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
                // Reached only when this finger is over no button, meaning it slid off P1's
                // button; the jump is released as if lifted.
                p1BtnTouch = -1;
                controls.ResetJump(1);
            }
            else if (p2BtnTouch == Input.touches[i].fingerId)
            {
                // A finger is tested against P1's id first, so this P2 release runs only when the
                // finger is not P1's tracked one.
                p2BtnTouch = -1;
                controls.ResetJump(2);
            }
        }
        // ----------------------------------------
    }

    public void ResetStates()
    {
        // p1
        p1BtnTouch = -1;
        controls.ResetJump(1);

        // p2
        p2BtnTouch = -1;
        controls.ResetJump(2);
    }
}
