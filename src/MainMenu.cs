/*
 * Drives the main menu: Start restores the stored sound and quality settings, syncs their toggle
 * images and shows the privacy dialog until it is accepted. Settings buttons write Sound and
 * qualitylvl to PlayerPrefs, which GameManager and LevelSelection read on their next load, and
 * apply them at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{

    public GameObject SettingDialouge;
    public int quality;
    public GameObject highquality;
    public GameObject Mediumquality;
    public GameObject lowquality;
    public GameObject on;
    public GameObject off;
    public GameObject audiosource;
    int sound;
    public GameObject PrivacyDialogue;

    void Start()
    {
        Time.timeScale = 1f; //Time to normal
        sound = PlayerPrefs.GetInt("Sound");
        // A missing Sound key reads as 0, so audio starts off until the player turns it on or
        // accepts the privacy dialog.
        if (sound == 0)
        {
            audiosource.GetComponent<AudioSource>().enabled = false;  //Audio off
            on.SetActive(false);      //Setting off images change
            off.SetActive(true);
        }
        if (sound == 1)
        {
            audiosource.GetComponent<AudioSource>().enabled = true;   //Audio on
            off.SetActive(false);
            on.SetActive(true);
        }
        // The stored value is an index into the project's quality levels; a missing key gives 0,
        // the lowest.
        quality = PlayerPrefs.GetInt("qualitylvl");
        QualitySettings.SetQualityLevel(quality);
        setqualityvalues();
        // The privacy dialog shows until AgreeButton stores PrivacyCheck as 1.
        PrivacyDialogue.SetActive(PlayerPrefs.GetInt("PrivacyCheck") != 1);

    }
    /// <summary>
    /// Accepting also turns sound on and saves that, then records PrivacyCheck so Start hides the
    /// dialog on later visits.
    /// </summary>
    public void AgreeButton()
    {
        PlayerPrefs.SetInt("Sound", 1);
        audiosource.GetComponent<AudioSource>().enabled = true;   //Audio on
        off.SetActive(false);
        on.SetActive(true);
        PlayerPrefs.SetInt("PrivacyCheck", 1);
        PrivacyDialogue.SetActive(false);

    }
    public void Decline()
    {
        Application.Quit();
    }
    /// <summary>
    /// Only 5, 3 and 0 match the high, medium and low buttons; any other stored value leaves all
    /// three indicators as they are.
    /// </summary>
    public void setqualityvalues()
    {
        if (quality == 5)
        {
            Mediumquality.SetActive(false);
            lowquality.SetActive(false);
            highquality.SetActive(true);
        }
        if (quality == 3)
        {
            highquality.SetActive(false);
            lowquality.SetActive(false);
            Mediumquality.SetActive(true);
        }
        if (quality == 0)
        {
            highquality.SetActive(false);
            Mediumquality.SetActive(false);
            lowquality.SetActive(true);
        }
    }

    void Update()
    {

    }
    public void onPlay()
    {
        SceneManager.LoadScene("LevelSelection");
    }    //From Menu To LevelSelection
    public void onRateus()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Garnotra"); //Open Your Company Websites
    }
    public void onMoreApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=" + "Garnotra"); //Open Your Company Websites
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void onOption()
    {
        SettingDialouge.SetActive(true);
    }
    /// <summary>
    /// Each quality button applies its level at once and saves it, so GameManager applies the same
    /// level in Awake.
    /// </summary>
    public void OnHighQuality()
    {
        QualitySettings.SetQualityLevel(5);
        PlayerPrefs.SetInt("qualitylvl", 5);
        Mediumquality.SetActive(false);
        lowquality.SetActive(false);
        highquality.SetActive(true);
    }
    public void OnMediumQuality()
    {
        QualitySettings.SetQualityLevel(3);
        PlayerPrefs.SetInt("qualitylvl", 3);
        highquality.SetActive(false);
        lowquality.SetActive(false);
        Mediumquality.SetActive(true);
    }
    public void OnLowQuality()
    {
        QualitySettings.SetQualityLevel(0);
        PlayerPrefs.SetInt("qualitylvl", 0);
        highquality.SetActive(false);
        Mediumquality.SetActive(false);
        lowquality.SetActive(true);
    }
    /// <summary>
    /// The saved Sound value also controls the music in LevelSelection and GamePlay when those
    /// scenes load.
    /// </summary>
    public void SoundOn()
    {
        PlayerPrefs.SetInt("Sound", 1);
        audiosource.GetComponent<AudioSource>().enabled = true;   //Audio on
        off.SetActive(false);
        on.SetActive(true);
    }
    public void Soundoff()
    {
        PlayerPrefs.SetInt("Sound", 0);
        audiosource.GetComponent<AudioSource>().enabled = false;  //Audio off
        on.SetActive(false);
        off.SetActive(true);
    }
    public void OptionDialougeHide()
    {
        SettingDialouge.SetActive(false);
    }

}
