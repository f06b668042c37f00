/*
 * Makes a GUITexture act as an in-match button whose action is chosen by btn. Resume and Pause
 * toggle Time.timeScale and window_owned; the other actions change scenes. On Android, input comes
 * from the touch loop in Update, and on other platforms from mouse enter, exit and up events. Both
 * paths swap between normal_texture and selectr_texture and play btn_sound when the "sound"
 * preference is 1. They run ActionUp as a coroutine when a press is released over the button.
 * Actions that change scenes reset timeScale to 1, wait one second, then write PlayerPrefs flags
 * before loading.
 */
using System.Collections;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class pause : MonoBehaviour
{
    public Texture2D normal_texture;

    public Texture2D selectr_texture;

    public AudioSource btn_sound;

    public statuss btn;

    public GameObject window_owned;

    public GameObject excpObj;

    public GameObject airpushObj;

    public pause()
    {
        // Defaults to Resume; a value set in the Inspector replaces it for each button instance.
        btn = statuss.Resume;
    }

    public virtual void Start()
    {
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
                // Highlights the button and plays the sound only when a touch begins on it.
                if (touch.phase == TouchPhase.Began && GetComponent<GUITexture>().HitTest(touch.position))
                {
                    GetComponent<GUITexture>().texture = selectr_texture;
                    play_btn_sound();
                }
                // Any ended touch restores the normal texture. Only a touch that ends over the
                // button fires the action, so sliding off cancels the press.
                if (touch.phase == TouchPhase.Ended)
                {
                    if (GetComponent<GUITexture>().HitTest(touch.position)) StartCoroutine(ActionUp());
                    GetComponent<GUITexture>().texture = normal_texture;
                }
            }
        }
    }

    public virtual void OnMouseEnter()
    {
        // Mouse handling is skipped on Android, where Update's touch loop handles input instead.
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
        if (btn == statuss.Resume)
        {
            Time.timeScale = 1f;
            window_owned.active = false;
        }
        else if (btn == statuss.Pause)
        {
            // Pausing is refused while is_game_over is nonzero, so the pause window cannot open
            // after the match ends.
            if (PlayerPrefs.GetInt("is_game_over") == 0)
            {
                window_owned.active = true;
                Time.timeScale = 0f;
            }
        }
        else if (btn == statuss.Mainmenu)
        {
            airpushObj.SendMessage("hideBannerView");
            airpushObj.SendMessage("showWall");
            // timeScale must be 1 before WaitForSeconds, which counts scaled time and would never
            // finish while the game is paused at 0.
            Time.timeScale = 1f;
            yield return new WaitForSeconds(1f);
            PlayerPrefs.SetInt("is_match_start", 1);
            Application.LoadLevel("mainmenu");
        }
        else if (btn == statuss.Next)
        {
            Time.timeScale = 1f;
            yield return new WaitForSeconds(1f);
            PlayerPrefs.SetInt("is_match_start", 1);
            Application.LoadLevel("tounament_2");
        }
        else if (btn == statuss.Next_half)
        {
            Time.timeScale = 1f;
            yield return new WaitForSeconds(1f);
            PlayerPrefs.SetInt("is_game_over", 0);
            PlayerPrefs.SetInt("is_match_start", 0);
            PlayerPrefs.SetString("isHalfTime", "True");
            // Both branches load the same scene, so levelname does not change the result.
            if (PlayerPrefs.GetInt("levelname", 0) == 0) Application.LoadLevel("Football_Match 2"); else Application.LoadLevel("Football_Match 2");
        }
        else if (btn == statuss.Replay)
        {
            Time.timeScale = 1f;
            yield return new WaitForSeconds(1f);
            // An is_Quickmatch value of 1 replays the match scene; any other value restarts the
            // tournament at tounament_1.
            if (PlayerPrefs.GetInt("is_Quickmatch") == 1)
            {
                Time.timeScale = 1f;
                PlayerPrefs.SetInt("is_match_start", 1);
                if (PlayerPrefs.GetInt("levelname", 0) == 0)
                {
                    Application.LoadLevel("Football_Match 2");
                    PlayerPrefs.SetString("isHalfTime", "False");
                }
                else
                {
                    Application.LoadLevel("Football_Match 2");
                    PlayerPrefs.SetString("isHalfTime", "False");
                }
            }
            else
            {
                PlayerPrefs.SetInt("is_match_start", 1);
                Application.LoadLevel("tounament_1");
            }
        }
    }

    public virtual bool IsFree()
    {
        // Always reports true.
        return true;
    }

    public virtual bool IsMobile()
    {
        // Only Android counts as mobile; every other platform uses the mouse path.
        return Application.platform == RuntimePlatform.Android;
    }
}
