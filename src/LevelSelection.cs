/*
 * Builds the level-select screen: Start applies the sound setting, clamps the stored unlock count
 * and hides the lock overlay on each unlocked level button. Choosing an unlocked level stores it
 * as LevelNo and loads GamePlay after confirmation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{

    public GameObject[] Level;
    int lastno;
    public GameObject Loading;
    int sound;
    public GameObject audiosource;
    AsyncOperation GamePlay; //sceneloading

    void Start()
    {
        Time.timeScale = 1f; //Time to normal
        sound = PlayerPrefs.GetInt("Sound");
        if (sound == 0)
        {
            audiosource.GetComponent<AudioSource>().enabled = false;  //Audio off
        }
        if (sound == 1)
        {
            audiosource.GetComponent<AudioSource>().enabled = true;   //Audio on
        }
        lastno = 0;
        // The count is clamped to 1 to 4 and written back: a stored 0 becomes 1, a stored 5
        // becomes 4.
        int unlock = PlayerPrefs.GetInt("UnlockLevels");
        if (unlock == 0)
        {
            unlock = 1;
            PlayerPrefs.SetInt("UnlockLevels", 1);
        }
        if (unlock >= 4)
        {
            unlock = 4;
            PlayerPrefs.SetInt("UnlockLevels", 4);
        }
        for (int i = 0; i < unlock; i++)
        {
            // Child 0 of each level button is its lock overlay; hiding it marks the level
            // playable.
            Level[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    void Update()
    {

    }
    public void onBack()
    {
        Loading.SetActive(true);
        SceneManager.LoadScene("MainMenu");
    }
    /// <summary>
    /// no is 1-based; a visible lock overlay on Level[no - 1] shows dialog 3 instead of starting
    /// the level.
    /// </summary>
    public void OnLevelSelect(int no)
    {
        if (!Level[no - 1].transform.GetChild(0).gameObject.activeInHierarchy)
        {
            if (lastno != 0)
            {
                lastno -= 1;
            }
            lastno = no;
            PlayerPrefs.SetInt("LevelNo", lastno);
            DialogCrl.dialog(0);
            DialogCrl.OnConfirm += new DialogCrl.OnConfirmEvent(OnclickConfirm);
        }
        else
        {
            DialogCrl.dialog(3);
        }
    }
    void Delay()
    {

    }
    public void OnclickConfirm()
    {
        Loading.SetActive(true);
        SceneManager.LoadScene("GamePlay");
    }
}
