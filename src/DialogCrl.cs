/*
 * Shows a message dialog that survives scene loads. Start hides the panel and publishes showDialog
 * through the static dialog delegate, so other scripts call dialog(index) to show the sprite at
 * that index and make an Android ad call. Listeners subscribe to OnConfirm. The confirm button
 * runs them and then closes the dialog, while cancel only closes it, and both remove all
 * subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogCrl : MonoBehaviour {

    #region 对话委托
    public delegate void ShowDialog(int messageCount);              //打开对话框
    public static  ShowDialog dialog;
    public delegate void OnConfirmEvent();                          //确定键委托
    public static event OnConfirmEvent OnConfirm;
    #endregion

    #region unity

    public GameObject Dialog;               //对话组件
    public Image MessageImg;                //对话图片
    public Sprite[] MessageText;            //对话内容

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    void Start () {
        Dialog.SetActive(false);
        dialog = new ShowDialog(showDialog);
    }

void Update () {
		
	}

    #endregion
    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="messageCount"></param>
    void showDialog( int messageCount)
    {
        Dialog.SetActive(true);
        // messageCount must be a valid index into MessageText, or this array access throws.
        MessageImg.sprite = MessageText[messageCount];

        AndroidCall.s_jo.CallStatic("TableScreenAd", "0");
        Debug.Log("弹窗广告");
    }
    /// <summary>
    /// 确定按键
    /// </summary>
    public void Onclick_Confirm()
    {
        if (OnConfirm!= null )
        {
            OnConfirm();   
        }
        Dialog.SetActive(false);
        // Clearing the event after use means each subscription fires at most once.
        OnConfirm = null;
    }
    /// <summary>
    /// 取消按键
    /// </summary>
    public void Onclick_clear()
    {
        Dialog.SetActive(false);
        OnConfirm = null;
    }
    public  void showIns()
    {
        AndroidCall.s_jo.CallStatic("PlayAd", "hideBanner");
    }
}
