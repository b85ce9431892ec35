/*
 * Runs the main menu. It keeps the player count, game mode and both teams, and passes them to
 * controls.StartGame when the Start button is touched or Space is pressed. Touches on their first
 * frame are raycast to buttons that change these settings or open the team chooser, the quit
 * prompt or the purchase notice. Mode 1 allows exactly one human and hides player 2's preview
 * behind opponentUnknown; returning to mode 0 shows the preview again.
 */
using UnityEngine;

public class InputMainMenu : MonoBehaviour
{
    private Controls controls;
    private SoundMaster soundMaster;
    private SpriteMaster spriteMaster;
    private SpriteRenderer opponentUnknown;

    private Transform startGameBtn;
    private Transform p1TeamBtn;
    private Transform p2TeamBtn;
    private Transform zeroPBtn;
    private Transform onePBtn;
    private Transform twoPBtn;
    private Transform normalBtn;
    private Transform kothBtn;
    private Transform quitBtn;
    private Transform facebookBtn;
    private Transform twitterBtn;

    private GameObject plzBuy;
    private Transform acceptBtn;

    private GameObject reallyQuit;
    private Transform yesQuit;
    private Transform dontQuit;

    private GameObject mainMenu;
    private GameObject teamChooser;
    /// <summary>
    /// Team chooser flags; the index of the flag that was touched becomes the team number of the
    /// player being edited.
    /// </summary>
    public Transform[] tcFlag;

    /// <summary>
    /// Highlights moved onto the chosen player-count and game-mode buttons.
    /// </summary>
    private Transform pCSelected;
    private Transform gMSelected;

    private RaycastHit2D hit;

    private int p1Team;
    private int p2Team = 7;
    private int gameMode;
    private int playerCount;
    /// <summary>
    /// 1 while the chooser edits P1's team; any other value makes a flag pick set P2's team.
    /// </summary>
    private int editingTeam;

    // Use this for initialization
    void Awake()
    {
        // Access other classes
        controls = GetComponent<Controls>();
        soundMaster = GetComponent<SoundMaster>();
        spriteMaster = GetComponent<SpriteMaster>();
        opponentUnknown = GameObject.Find("OpponentUnknown").GetComponent<SpriteRenderer>();

        // Access available gameobjects
        startGameBtn = GameObject.Find("StartGameBtn").transform;
        p1TeamBtn = GameObject.Find("P1TeamBtn").transform;
        p2TeamBtn = GameObject.Find("P2TeamBtn").transform;
        zeroPBtn = GameObject.Find("0P").transform;
        onePBtn = GameObject.Find("1P").transform;
        twoPBtn = GameObject.Find("2P").transform;
        normalBtn = GameObject.Find("NormalBtn").transform;
        kothBtn = GameObject.Find("KOTHBtn").transform;
        quitBtn = GameObject.Find("MenuQuitBtn").transform;
        facebookBtn = GameObject.Find("Facebook").transform;
        twitterBtn = GameObject.Find("Twitter").transform;

        plzBuy = GameObject.Find("PlzBuy");
        acceptBtn = GameObject.Find("AcceptBtn").transform;

        reallyQuit = GameObject.Find("ReallyQuit");
        yesQuit = GameObject.Find("YesQuit").transform;
        dontQuit = GameObject.Find("DontQuit").transform;

        mainMenu = GameObject.Find("MainMenu");
        teamChooser = GameObject.Find("TeamChooser");
        
        pCSelected = GameObject.Find("PCSelected").transform;
        gMSelected = GameObject.Find("GMSelected").transform;
    }

    void Start()
    {
        // These defaults let a game start without opening any chooser.
        p1Team = 0;
        p2Team = 7;
        playerCount = 1;
        gameMode = 0;
        opponentUnknown.enabled = false;

        // These panels had to stay active until Awake's GameObject.Find calls had run, so they are
        // hidden only now.
        plzBuy.SetActive(false);
        reallyQuit.SetActive(false);
        teamChooser.SetActive(false);
    }
    
    // Update is called once per frame
    void Update ()
    {
		// PC-only input
		// ----------------------------------------
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // Switches to song 1; ChangeMusic leaves the music alone when that clip is already
            // set.
            controls.StartGame(playerCount, gameMode, p1Team, p2Team);
            soundMaster.PlaySoundEffect(3);
            soundMaster.ChangeMusic(1);
        }
        // ----------------------------------------

        // If menu buttons are pressed
        // ----------------------------------------
        for (int i = 0; i < Input.touches.Length; i++)
        {
            hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[i].position), Vector2.zero);

            // Each action needs TouchPhase.Began, so a held finger triggers a button only once.
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                // Start the Game
                if (hit.transform == startGameBtn)
                {
                    controls.StartGame(playerCount, gameMode, p1Team, p2Team);
                    soundMaster.PlaySoundEffect(3);
                    soundMaster.ChangeMusic(1);
                }

                // Configure P1's Team
                else if (hit.transform == p1TeamBtn)
                {
                    editingTeam = 1;
                    mainMenu.SetActive(false);
                    teamChooser.SetActive(true);
                    soundMaster.PlaySoundEffect(3);
                }

                // Configure P2's Team
                else if (hit.transform == p2TeamBtn)
                {
                    // P2's team can be chosen only in mode 0; in any other mode sound effect 4
                    // plays and the chooser stays closed.
                    if (gameMode == 0)
                    {
                        editingTeam = 2;
                        mainMenu.SetActive(false);
                        teamChooser.SetActive(true);
                        soundMaster.PlaySoundEffect(3);
                    }
                    else
                    {
                        soundMaster.PlaySoundEffect(4);
                    }
                }

                // Set player count to 0 human
                else if (hit.transform == zeroPBtn)
                {
                    // 0P, like 2P below, is refused outside mode 0 in the same way as P2's team.
                    if (gameMode == 0)
                    {
                        playerCount = 0;
                        pCSelected.position = zeroPBtn.position;
                        soundMaster.PlaySoundEffect(3);
                    }
                    else
                    {
                        soundMaster.PlaySoundEffect(4);
                    }
                }

                // Set player count to 1 human
                else if (hit.transform == onePBtn)
                {
                    playerCount = 1;
                    pCSelected.position = onePBtn.position;
                    soundMaster.PlaySoundEffect(3);
                }

                // Set player count to 2 humans
                else if (hit.transform == twoPBtn)
                {
                    if (gameMode == 0)
                    {
                        playerCount = 2;
                        pCSelected.position = twoPBtn.position;
                        soundMaster.PlaySoundEffect(3);
                    }
                    else
                    {
                        soundMaster.PlaySoundEffect(4);
                    }
                }

                // Set the game mode to Normal: Score the most points!
                else if (hit.transform == normalBtn)
                {
                    // P2's preview is restored only when leaving mode 1, so tapping Normal while
                    // already in mode 0 changes no sprites.
                    if (gameMode == 1)
                    {
                        opponentUnknown.enabled = false;
                        spriteMaster.menuArm[1].enabled = true;
                        spriteMaster.menuBody[1].enabled = true;
                        spriteMaster.menuFlag[1].enabled = true;
                        spriteMaster.menuName[1].enabled = true;
                    }
                    gameMode = 0;
                    gMSelected.position = normalBtn.position;
                    soundMaster.PlaySoundEffect(3);
                }

                // Set the game mode to King of the Hill: Hold ground longer than the other team
                else if (hit.transform == kothBtn)
                {
                    if (gameMode == 0)
                    {
                        spriteMaster.menuArm[1].enabled = false;
                        spriteMaster.menuBody[1].enabled = false;
                        spriteMaster.menuFlag[1].enabled = false;
                        spriteMaster.menuName[1].enabled = false;
                        opponentUnknown.enabled = true;
                    }
                    gameMode = 1;
                    // Mode 1 forces one human and moves the highlight to 1P, undoing any earlier
                    // 0P or 2P choice.
                    playerCount = 1;
                    gMSelected.position = kothBtn.position;
                    pCSelected.position = onePBtn.position;
                    soundMaster.PlaySoundEffect(3);
                }

                // Quit Menu
                else if (hit.transform == quitBtn)
                {
                    mainMenu.SetActive(false);
                    reallyQuit.SetActive(true);
                    soundMaster.PlaySoundEffect(3);
                }

                // Open Facebook
                else if (hit.transform == facebookBtn)
                {
                    // Application.OpenURL hands the page to the system; menu state does not
                    // change.
                    Application.OpenURL("http://facebook.com/SolnoTro");
                    soundMaster.PlaySoundEffect(3);
                }

                // Open Twitter
                else if (hit.transform == twitterBtn)
                {
                    Application.OpenURL("http://twitter.com/SolnoTro");
                    soundMaster.PlaySoundEffect(3);
                }

                // PlzBuy
                else if (hit.transform == acceptBtn)
                {
                    // Closes the purchase notice and brings back the main menu.
                    plzBuy.SetActive(false);
                    mainMenu.SetActive(true);
                    soundMaster.PlaySoundEffect(3);
                }

                // Really Quit, yes
                else if (hit.transform == yesQuit)
                {
                    soundMaster.PlaySoundEffect(3);
                    // Application.Quit has no effect in the editor, so this path only works in a
                    // build.
                    Application.Quit();
                }

                // Really Quit, no
                else if (hit.transform == dontQuit)
                {
                    reallyQuit.SetActive(false);
                    mainMenu.SetActive(true);
                    soundMaster.PlaySoundEffect(3);
                }

                // Team select: If a flag is pressed, it becomes the team of the player being edited
                else
                {
                    // Touches that hit no named button, including empty space with a null hit, are
                    // matched here against each chooser flag; if nothing matches, nothing happens.
                    for (int j = 0; j < tcFlag.Length; j++)
                    {
                        if (hit.transform == tcFlag[j])
                        {
                            // In the free version a locked flag opens PlzBuy and leaves the team.
                            bool locked = !controls.paid && System.Array.IndexOf(spriteMaster.lockedFlag, tcFlag[j].GetComponent<SpriteRenderer>()) >= 0;
                            // Locked status is tested by renderer identity: only a flag whose own
                            // SpriteRenderer is in spriteMaster.lockedFlag counts, and only while
                            // controls.paid is false.
                            if (locked)
                            {
                                plzBuy.SetActive(true);
                            }
                            else if (editingTeam == 1)
                            {
                                // Example: editingTeam 2 and unlocked flag 3 set p2Team to 3 and
                                // call ChangeMenuTeam(1, 3); the call numbers the sides 0 and 1,
                                // while editingTeam uses 1 and 2.
                                p1Team = j;
                                controls.ChangeMenuTeam(0, p1Team);
                            }
                            else
                            {
                                p2Team = j;
                                controls.ChangeMenuTeam(1, p2Team);
                            }
                            soundMaster.PlaySoundEffect(3);
                            teamChooser.SetActive(false);
                            // After a locked pick the main menu stays hidden, so the notice shows
                            // alone until AcceptBtn brings the menu back.
                            mainMenu.SetActive(!locked);
                        }
                    }
                }
            }
        }
        // ----------------------------------------
    }
}
