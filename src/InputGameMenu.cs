/*
 * Turns touches on the pause menu and the game-over panel into Controls calls, to resume, rematch
 * or quit to the main menu, each followed by sound effect 3. Rematch and quit each have one button
 * on each panel, and both buttons do the same thing. The Show and Hide methods toggle the two
 * panels. Awake must run while both panels are active, because GameObject.Find returns only active
 * objects.
 */
using UnityEngine;

public class InputGameMenu : MonoBehaviour
{
    private Controls controls;
    private SoundMaster soundMaster;
    private Transform gameMenu;
    private Transform resumeBtn;
    private Transform rematchBtn;
    private Transform quitGameBtn;
    private Transform gameOver;
    private Transform rematchBtnGO;
    private Transform quitGameBtnGO;

    private RaycastHit2D hit;

    void Awake()
    {
        controls = GetComponent<Controls>();
        soundMaster = GetComponent<SoundMaster>();
        gameMenu = GameObject.Find("GameMenu").transform;
        resumeBtn = GameObject.Find("ResumeBtn").transform;
        rematchBtn = GameObject.Find("RematchBtn").transform;
        quitGameBtn = GameObject.Find("QuitGameBtn").transform;
        gameOver = GameObject.Find("GameOver").transform;
        rematchBtnGO = GameObject.Find("RematchBtnGO").transform;
        quitGameBtnGO = GameObject.Find("QuitGameBtnGO").transform;
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            // Every touch is cast, but only TouchPhase.Began acts, so a finger held on a button
            // fires its action once.
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[i].position), Vector2.zero);

            if (hit.transform == resumeBtn)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    controls.ResumeGame();
                    soundMaster.PlaySoundEffect(3);
                }
            }
            else if (hit.transform == rematchBtn || hit.transform == rematchBtnGO)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    controls.Rematch();
                    soundMaster.PlaySoundEffect(3);
                }
            }
            else if (hit.transform == quitGameBtn || hit.transform == quitGameBtnGO)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    controls.QuitToMainMenu();
                    soundMaster.PlaySoundEffect(3);
                }
            }
        }
    }
    
    public void ShowMenu()
    {
        gameMenu.gameObject.SetActive(true);
    }

    public void HideMenu()
    {
        gameMenu.gameObject.SetActive(false);
    }

    public void ShowGameOver()
    {
        gameOver.gameObject.SetActive(true);
    }

    public void HideGameOver()
    {
        gameOver.gameObject.SetActive(false);
    }
}
