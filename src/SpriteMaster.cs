/*
 * Holds renderers and sprite tables assigned in the editor and swaps sprites on request; each
 * switch method picks a renderer by slot and a sprite by index. TeamSwitch and MenuTeamInfoSwitch
 * apply one team index to several tables, so those tables must list the teams in the same order.
 * InputMainMenu also reads lockedFlag as the set of flags refused while controls.paid is false.
 */
using UnityEngine;

public class SpriteMaster : MonoBehaviour
{
    public SpriteRenderer[] button;
    public SpriteRenderer[] score;
    public SpriteRenderer[] flag;
    public SpriteRenderer[] fBody;
    public SpriteRenderer[] fArm;
    public SpriteRenderer[] gBody;
    public SpriteRenderer[] gArm;
    public SpriteRenderer actionText;
    public SpriteRenderer[] menuBody;
    public SpriteRenderer[] menuArm;
    public SpriteRenderer[] menuFlag;
    public SpriteRenderer[] menuName;
    public SpriteRenderer[] lockedFlag;

    public Sprite[] buttonSprites;
    public Sprite[] scoreSprites;
    public Sprite[] flagSprites;
    public Sprite[] fBodySprites;
    public Sprite[] fArmSprites;
    public Sprite[] gBodySprites;
    public Sprite[] gArmSprites;
    public Sprite[] actionTextSprites;
    public Sprite[] nameSprites;

    void Awake()
    {

    }

    void Start ()
    {
        
    }

    public void ButtonSwitch(int btn, int btnSprite)
    {
        button[btn].sprite = buttonSprites[btnSprite];
    }

    public void ScoreSwitch(int scr, int scrSprite)
    {
        score[scr].sprite = scoreSprites[scrSprite];
    }

    public void ActionTextSwitch(int actTxtSprite)
    {
        actionText.sprite = actionTextSprites[actTxtSprite];
    }

    /// <summary>
    /// Example: TeamSwitch(1, 4) gives slot 1's flag, body and arm renderers, in both the f and the
    /// g sets, the sprite at index 4 of each table.
    /// </summary>
    public void TeamSwitch(int team, int teamSprite)
    {
        flag[team].sprite = flagSprites[teamSprite];
        fBody[team].sprite = fBodySprites[teamSprite];
        fArm[team].sprite = fArmSprites[teamSprite];
        gBody[team].sprite = gBodySprites[teamSprite];
        gArm[team].sprite = gArmSprites[teamSprite];
    }

    /// <summary>
    /// Reuses the in-game body, arm and flag tables, so a menu preview shows the same sprites as
    /// that team index does in play.
    /// </summary>
    public void MenuTeamInfoSwitch(int team, int teamSprite)
    {
        menuBody[team].sprite = fBodySprites[teamSprite];
        menuArm[team].sprite = fArmSprites[teamSprite];
        menuFlag[team].sprite = flagSprites[teamSprite];
        menuName[team].sprite = nameSprites[teamSprite];
    }

    /// <summary>
    /// Puts the sprite at index 18 on the first eight locked flags; lockedFlag needs at least eight
    /// entries and flagSprites at least nineteen.
    /// </summary>
    public void LockFlags()
    {
        lockedFlag[0].sprite = flagSprites[18];
        lockedFlag[1].sprite = flagSprites[18];
        lockedFlag[2].sprite = flagSprites[18];
        lockedFlag[3].sprite = flagSprites[18];
        lockedFlag[4].sprite = flagSprites[18];
        lockedFlag[5].sprite = flagSprites[18];
        lockedFlag[6].sprite = flagSprites[18];
        lockedFlag[7].sprite = flagSprites[18];
    }
}
