/*
 * A GUITexture menu button whose Statuss value picks an action: start a quick match, set up and
 * open a tournament, enter stadium selection, go back to the main menu, or reset the tournament.
 * Input handling matches the pause button, with touches on Android and mouse events elsewhere.
 * Pressing swaps the texture and may play a sound, and ActionUp runs as a coroutine on release
 * over the button. set_tounament draws four distinct random team numbers from 0 to 9, skipping the
 * stored flag_player_no, and saves them to PlayerPrefs with tournament flags. Escape quits the
 * app, but only when handled by a Play_quick_match button.
 */
using System.Collections;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class play_Match : MonoBehaviour
{
    public Texture2D normal_texture;

    public Texture2D selectr_texture;

    public AudioSource btn_sound;

    public Statuss btn;

    public GameObject Loaing_window;

    public GameObject player;

    [System.NonSerialized]
    public static int flag_player_no;

    public play_Match()
    {
        btn = Statuss.Play_quick_match;
    }

    public virtual void Start()
    {
        flag_player_no = PlayerPrefs.GetInt("flag_player_no");
    }

    public virtual void set_tounament()
    {
        // All four start at 0, and each loop draws only while its number clashes with the player's
        // team or an earlier pick. A 0 that is already valid is kept without a draw; for example,
        // with flag 3 and no1 7, no2 stays 0 and no3 must redraw.
        int no1 = 0;
        int no2 = 0;
        int no3 = 0;
        int no4 = 0;
        flag_player_no = PlayerPrefs.GetInt("flag_player_no");
        // Integer Random.Range excludes its upper bound, so each pick lies between 0 and 9.
        no1 = UnityEngine.Random.Range(0, 10);
        while (flag_player_no == no1) no1 = UnityEngine.Random.Range(0, 10);
        while (flag_player_no == no2 || no1 == no2) no2 = UnityEngine.Random.Range(0, 10);
        while (flag_player_no == no3 || (no3 == no1 || no3 == no2)) no3 = UnityEngine.Random.Range(0, 10);
        while (flag_player_no == no4 || (no4 == no1 || no4 == no2 || no4 == no3)) no4 = UnityEngine.Random.Range(0, 10);
        // The four teams are stored under the keys group_t_0 to group_t_3.
        PlayerPrefs.SetInt("group_t_" + 0, no1);
        PlayerPrefs.SetInt("group_t_" + 1, no2);
        PlayerPrefs.SetInt("group_t_" + 2, no3);
        PlayerPrefs.SetInt("group_t_" + 3, no4);
        PlayerPrefs.SetInt("is_tounament_team_set", 1);
        PlayerPrefs.SetInt("tounament_status", 0);
    }

    public virtual void play_btn_sound()
    {
        if (PlayerPrefs.GetInt("sound") == 1) btn_sound.Play();
    }

    public virtual void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began && GetComponent<GUITexture>().HitTest(touch.position))
                {
                    GetComponent<GUITexture>().texture = selectr_texture;
                    play_btn_sound();
                }
                if (touch.phase == TouchPhase.Ended)
                {
                    if (GetComponent<GUITexture>().HitTest(touch.position)) StartCoroutine(ActionUp());
                    GetComponent<GUITexture>().texture = normal_texture;
                }
            }
        }
        // Only the Play_quick_match button listens for Escape, so the app does not quit several
        // times from different buttons.
        if (btn == Statuss.Play_quick_match) if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
    }

    public virtual void OnMouseEnter()
    {
        if (!IsMobile())
        {
            GetComponent<GUITexture>().texture = selectr_texture;
            play_btn_sound();
        }
    }

    public virtual void OnMouseExit()
    {
        if (!IsMobile()) GetComponent<GUITexture>().texture = normal_texture;
    }

    public virtual void OnMouseUp()
    {
        if (!IsMobile()) StartCoroutine(ActionUp());
    }

    public virtual IEnumerator ActionUp()
    {
        if (btn == Statuss.Play_quick_match)
        {
            Loaing_window.active = true;
            Application.LoadLevel("Football_Match 2");
            PlayerPrefs.SetInt("is_match_start", 1);
        }
        else if (btn == Statuss.Play_Status)
        {
            // player is optional; when it is null, this step is skipped.
            if (player != null) player.active = false;
            Loaing_window.active = true;
            yield return new WaitForSeconds(1f);
            // Teams are drawn after the one-second wait, right before tounament_2 loads.
            set_tounament();
            Application.LoadLevel("tounament_2");
        }
        else if (btn == Statuss.Play_Tmatch)
        {
            Loaing_window.active = true;
            PlayerPrefs.SetString("isHalfTime", "False");
            // is_tournament is set to 2 here and to 0 for a quick match.
            PlayerPrefs.SetInt("is_tournament", 2);
            PlayerPrefs.SetInt("is_match_start", 1);
            Application.LoadLevel("select stadium");
        }
        else if (btn == Statuss.Play_Qmatch)
        {
            Loaing_window.active = true;
            PlayerPrefs.SetInt("is_tournament", 0);
            PlayerPrefs.SetInt("is_match_start", 1);
            Application.LoadLevel("Football_Match 2");
        }
        else if (btn == Statuss.Back)
        {
            yield return new WaitForSeconds(1f);
            Loaing_window.active = true;
            Application.LoadLevel("mainmenu");
        }
        else if (btn == Statuss.New_tounament)
        {
            yield return new WaitForSeconds(1f);
            // Clearing is_tounament_team_set and tounament_status makes the next tournament draw
            // new teams from the start.
            PlayerPrefs.SetInt("is_tounament_team_set", 0);
            PlayerPrefs.SetInt("tounament_status", 0);
            Application.LoadLevel("tounament_1");
        }
    }

    public virtual bool IsMobile()
    {
        // Only Android is treated as mobile; other platforms use the mouse handlers.
        return Application.platform == RuntimePlatform.Android;
    }
}
