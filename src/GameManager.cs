/*
 * Runs one GamePlay scene. Awake applies the stored sound and quality settings, takes the static
 * singleton slot, reads LevelNo from PlayerPrefs and activates that level with time frozen while
 * the objective panel and cutscene show. An Invoke then calls a per-level cutscene end, which
 * hands control to the player at that level's start point. Pause, restart and menu buttons go
 * through DialogCrl confirmations. Completion or failure freezes time and shows a dialog, and
 * onComplete raises the UnlockLevels value that LevelSelection reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Backing field for instance; Awake fills it with the first GameManager to wake and destroys
    /// any later one.
    /// </summary>
    public static GameManager _Obj = null;

    public GameObject lobbyenemy;
    public GameObject L1_Enemy;
    public GameObject L3_Enemy;
    public GameObject L4_Enemy;
    public GameObject lobbyenemyStrtpoint;
    public GameObject L1_EnemyStrtpoint;
    public GameObject L3_EnemyStrtpoint;
    public GameObject L4_EnemyStrtpoint;

    public GameObject bloodimg;
    public GameObject Revive_Dialouge;
    public GameObject NoVideoAvailableDialogue;
    public GameObject Pause_Dialouge_Box;
    public GameObject Level_Complete_Dialogbox;
    public GameObject Level_Fail;

    public GameObject[] Level_start_point;
    int levelNo;
    public GameObject[] Levels;
    public int temp;
    public GameObject Objective;
    public int quality;
    public GameObject Player;
    public GameObject Plusmark;
    public GameObject[] CutSceneCam;
    public GameObject controlls;

    AdScript interstitial;

    int sound;
    public GameObject[] audiosource;

    /// <summary>
    /// Lazy lookup: returns the stored manager, otherwise searches the scene, otherwise creates a
    /// new GameObject carrying a fresh GameManager, so the getter always returns an object.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (_Obj == null)
            {
                _Obj = FindObjectOfType<GameManager>();

                if (_Obj == null)
                {
                    _Obj = new GameObject("GameManager").AddComponent<GameManager>();
                }
            }

            return _Obj;
        }
    }

    public void Awake()
    {
        // Scene loads do not reset Time.timeScale, and the pause, fail and complete dialogs leave
        // it at 0.
        Time.timeScale = 1f; //Time to normal
        sound = PlayerPrefs.GetInt("Sound");
        // MainMenu writes Sound as 0 or 1; an absent key reads as 0, so audio starts muted, and
        // any other value leaves both sources as set in the scene.
        if (sound == 0)
        {
            audiosource[0].GetComponent<AudioSource>().enabled = false;
            audiosource[1].GetComponent<AudioSource>().enabled = false;
        }
        if (sound == 1)
        {
            audiosource[0].GetComponent<AudioSource>().enabled = true;
            audiosource[1].GetComponent<AudioSource>().enabled = true;
        }
        // MainMenu stores 0, 3 or 5 here; an absent key gives 0.
        quality = PlayerPrefs.GetInt("qualitylvl");

        interstitial = FindObjectOfType<AdScript>();
        if (_Obj == null)
        {
            _Obj = gameObject.GetComponent<GameManager>();
        }
        else if (this != _Obj)
        {
            // Destroy takes effect after the current frame, so the remaining steps below still run
            // for this instance.
            Destroy(gameObject);
        }
        QualitySettings.SetQualityLevel(quality);
        // LevelSelection writes LevelNo and Next increments it; values outside 1 to 4 activate no
        // level.
        levelNo = PlayerPrefs.GetInt("LevelNo");
        Debug.Log(levelNo);
        levelsActive();
    }
    void Start()
    {
        AndroidCall.s_jo.CallStatic("PlayAd", "hideBanner");
    }
    /// <summary>
    /// Level 1 ends its cutscene by switching off CutSceneCam[0], matching how levelsActive started
    /// it; the other levels switch off their level's first child instead.
    /// </summary>
    void L1_cutsceneEnd()
    {
        CutSceneCam[0].SetActive(false);
        controlls.SetActive(true);
        Player.SetActive(true);
        Plusmark.SetActive(true);
        Player.transform.position = Level_start_point[0].transform.position;
        Player.transform.rotation = Level_start_point[0].transform.rotation;

    }
    void L2_cutsceneEnd()
    {
        Levels[1].transform.GetChild(0).gameObject.SetActive(false);
        controlls.SetActive(true);
        Player.SetActive(true);
        Plusmark.SetActive(true);
        Player.transform.position = Level_start_point[1].transform.position;
        Player.transform.rotation = Level_start_point[1].transform.rotation;
    }
    void L3_cutsceneEnd()
    {
        Levels[2].transform.GetChild(0).gameObject.SetActive(false);
        controlls.SetActive(true);
        Player.SetActive(true);
        Plusmark.SetActive(true);
        Player.transform.position = Level_start_point[2].transform.position;
        Player.transform.rotation = Level_start_point[2].transform.rotation;
    }
    void L4_cutsceneEnd()
    {
        Levels[3].transform.GetChild(0).gameObject.SetActive(false);
        controlls.SetActive(true);
        Player.SetActive(true);
        Plusmark.SetActive(true);
        Player.transform.position = Level_start_point[3].transform.position;
        Player.transform.rotation = Level_start_point[3].transform.rotation;
    }
       /// <summary>
       /// For levelNo n from 1 to 4, shows Objective child n-1 and Levels[n-1], starts that level's
       /// cutscene and freezes time. Invoke counts scaled time, so the 10, 8, 5 or 8 second delay
       /// only runs once _ObjectiveOK restores timeScale 1; for example, level 3 hands over control
       /// 5 seconds after the objective panel is dismissed.
       /// </summary>
       public void  levelsActive()
    {
        //There are only 4 levels in this game.. So i am calling this function to call the perticular level..
        if(levelNo==1)
        {
            Objective.SetActive(true);
            Objective.transform.GetChild(0).gameObject.SetActive(true);
            Time.timeScale = 0;

            Levels[0].SetActive(true);
            CutSceneCam[0].SetActive(true);
            Invoke("L1_cutsceneEnd", 10);
        }
        if(levelNo==2)
        {
            Objective.SetActive(true);
            Objective.transform.GetChild(1).gameObject.SetActive(true);
            Time.timeScale = 0;
            Levels[1].SetActive(true);
            Levels[1].transform.GetChild(0).gameObject.SetActive(true);
            Invoke("L2_cutsceneEnd", 8);

        }
        if(levelNo==3)
        {
            Objective.SetActive(true);
            Objective.transform.GetChild(2).gameObject.SetActive(true);
            Time.timeScale = 0;
            Levels[2].SetActive(true);
            Levels[2].transform.GetChild(0).gameObject.SetActive(true);
            Invoke("L3_cutsceneEnd", 5);
        }
        if(levelNo==4)
        {
            Objective.SetActive(true);
            Objective.transform.GetChild(3).gameObject.SetActive(true);
            Time.timeScale = 0;
            Levels[3].SetActive(true);
            Levels[3].transform.GetChild(0).gameObject.SetActive(true);
            Invoke("L4_cutsceneEnd", 8);
        }
    }
    /// <summary>
    /// The freeze is deferred through Invoke so Resume can cancel it with CancelInvoke if it is
    /// pressed before PauseDelay runs.
    /// </summary>
    public void Pause()
    {
        if (Pause_Dialouge_Box != null)
        {
            Pause_Dialouge_Box.SetActive(true);
            Invoke("PauseDelay", 0f);
        }

        AndroidCall.s_jo.CallStatic("TableScreenAd", "pause"); //这里调用插屏广
        print("======暂停广告");
    }
    void PauseDelay()
    {
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Only opens confirmation dialog 2; the reload happens when DialogCrl raises OnConfirm and
    /// Restart_confirm runs.
    /// </summary>
    public void Restart()
    {
        DialogCrl.dialog(2);
        DialogCrl.OnConfirm += new DialogCrl.OnConfirmEvent(Restart_confirm);
    }
    /// <summary>
    /// Reloading GamePlay rebuilds the level from the same LevelNo, so the current level starts
    /// over.
    /// </summary>
    public void Restart_confirm()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("GamePlay");
    }
    public void Resume()
    {
        CancelInvoke("PauseDelay");
        Time.timeScale = 1f;
        Pause_Dialouge_Box.SetActive(false);
    }
    public void MainMenu()
    {
        DialogCrl.dialog(1);
        DialogCrl.OnConfirm += new DialogCrl.OnConfirmEvent(Mainmenu_confirm);
    }
    public void Mainmenu_confirm()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
    /// <summary>
    /// Advances LevelNo by one before loading. For example, finishing level 2 stores 3 and reloads
    /// GamePlay, while finishing level 4 stores 5 and goes to LevelSelection, where picking a level
    /// writes LevelNo again.
    /// </summary>
    public void Next()
    {
        int level = PlayerPrefs.GetInt("LevelNo");
        PlayerPrefs.SetInt("LevelNo", level + 1);

        if (level < 4)
        {
            SceneManager.LoadScene("GamePlay");
        }
        else
        {
            SceneManager.LoadScene("LevelSelection");
        }
    }


    /// <summary>
    /// UnlockLevels only grows: finishing level 2 with 2 stored writes 3, but with 4 stored leaves
    /// 4.
    /// </summary>
    public void onComplete()
    {
        int unlock = PlayerPrefs.GetInt("UnlockLevels");
        if (unlock < levelNo + 1)
        {
            PlayerPrefs.SetInt("UnlockLevels", levelNo + 1);
        }
        Time.timeScale = 0f;
        Level_Complete_Dialogbox.SetActive(true);
    }
    /// <summary>
    /// Shows the same dialog as onComplete but leaves UnlockLevels unchanged and does nothing when
    /// the dialog is not assigned.
    /// </summary>
    public void levelcomoletedilaouge()
    {
        if (Level_Complete_Dialogbox != null)
        {
            Level_Complete_Dialogbox.SetActive(true);
            Time.timeScale = 0f;
        }
    }
    public void LevelFail()
    {
        if (Level_Fail != null)
        {
            Level_Fail.SetActive(true);
            AndroidCall.s_jo.CallStatic("TableScreenAd", "fail"); //这里调用插屏广

            print("====死了");
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Restoring time here also lets the cutscene Invoke from levelsActive start counting.
    /// </summary>
    public void _ObjectiveOK()
    {
        Objective.SetActive(false);
        Time.timeScale = 1f;
    }
}
