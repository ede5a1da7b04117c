/*
 * Voice tip popup shown before a level starts. PlayRandomVoice picks a random tip and shows its
 * translated text. After 0.5 s, DelayVoice plays the tip's audio and waits for its length plus 0.5
 * s before calling StartGame. The close button skips ahead by pausing the sound, stopping that
 * wait and cancelling a pending DelayVoice. StartGame switches to the loading UI, starts the game
 * with the map and role stored in GlobalData, and plays the map's music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIVoiceHintMenu : MonoBehaviour
{
    public static UIVoiceHintMenu instance;

    private Text hintText;
    Coroutine finishCoroutine;
    private TipsConfig.STipsData tipdata;
    private void Awake()
    {

        instance = this;
        hintText = transform.Find("Panel_yuyintishi/Text_buzu").GetComponent<Text>();
    }

    void Start()
    {
      
    }


    void Update()
    {
      
    }

    public void ShowHintText(string text)
    {
        // Turns literal backslash-n sequences in the config text into real line breaks.
        hintText.text = text.Replace("\\n", "\n");
    }

    public void ClickType(string tempType)
    {
        DefineButtonName.UIVoice_Btn enumType = DefineButtonName.UIVoice_Btn.Button_guanbi;
        // Button_guanbi is the only member, so any other name throws from Enum.Parse.
        enumType = (DefineButtonName.UIVoice_Btn)System.Enum.Parse(typeof(DefineButtonName.UIVoice_Btn), tempType);
        switch (enumType)
        {
            case DefineButtonName.UIVoice_Btn.Button_guanbi:
                BtnClickSkip();
                break;

        }


    }


    private void BtnClickSkip()
    {
        SoundManager.instance.PauseOtherSound();
        // Both the wait and the pending Invoke are cancelled, so that StartGame is not called a
        // second time after a skip.
        if(finishCoroutine!=null)
        StopCoroutine(finishCoroutine);
        CancelInvoke("DelayVoice");
        StartGame();
    }

    public void PlayRandomVoice()
    {
        tipdata = TipsConfig.GetInstance().GetRandomTipsData();
        TranslateConfig.STranslateData tempData = new TranslateConfig.STranslateData();
        if (TranslateConfig.GetInstance().GetTranslateConfigByID(tipdata.Translate, ref tempData))
        {
            ShowHintText(tempData.Content);
        }
        Invoke("DelayVoice",0.5f);

    }

    private void DelayVoice()
    {
        SoundManager.instance.PlayOtherSound(tipdata.Res);
        AudioClip audioClip = SoundManager.instance.GetAudioClip();
       finishCoroutine= StartCoroutine(PlayAudioFinish(audioClip.length, FinishCallBack));
    }
    private void FinishCallBack()
    {
        StartGame();
    }

    IEnumerator PlayAudioFinish(float length, System.Action callback)
    {
        // For example, a 3.2 s clip starts the game 3.7 s after it begins, which is 4.2 s after
        // PlayRandomVoice.
        yield return new WaitForSeconds(length+0.5f);
        callback();
    }

    //开始游戏
    private void StartGame()
    {
        UIManager.instance.ShowOrHideUI(UIType.UILoading, UIType.UIVoiceHint,true);
        GameManager.instance.StartGame(GlobalData.mapID, GlobalData.roleID);
        UIManager.instance.ShowFreeDieInfo();
        MapConfig.SMapData mapData = new MapConfig.SMapData();
        if (MapConfig.GetInstance().GetMapConfigByID(GlobalData.mapID, ref mapData))
        {
            SoundManager.instance.PlayBgm(mapData.Music);
        }

    }
}
