/*
 * Runs a title screen: a coroutine shows the logo with two sounds and then reveals the start UI. A
 * button handler starts loading the town scene in the background. Update animates the loading text
 * and lets the scene activate once loading is nearly done. The handler and Update share jiazaigame
 * and async, so the scene only switches after the button has been pressed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Stargame : MonoBehaviour
{
    public GameObject logo; //引用组件,logo
    public GameObject startui1; //接收标题
    public GameObject startui2; //接收
    public GameObject loding; //接收
    public AudioSource se;
    public Text lodtex;
    public float t; //计时
    public bool jiazaigame; //判断是否加载场景了
    AsyncOperation async; //用来异步加载场景
    private void Start()
    {
        StartCoroutine(PlayLogo()); // 协成
    }

    IEnumerator PlayLogo() //播放logo
    {
        startui1.SetActive(false);
        loding.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        se.PlayOneShot(Resources.Load("SE/Finger_Candy__Sting") as AudioClip);
        logo.SetActive(true);
        yield return new WaitForSeconds(1.0f);

        se.PlayOneShot(Resources.Load("SE/mio") as AudioClip);

        yield return new WaitForSeconds(2.0f);
        logo.SetActive(false);
        startui1.SetActive(true);
        startui2.SetActive(true);
    }

    private void Update()
    {
        t += Time.deltaTime;
        if (t >= 0.6f)
        {
            // Once the text reaches four dots it is cut back before the new dot is added, so
            // "Loding...." becomes "Loding." and the dots cycle.
            if (lodtex.text == "Loding....")
            {
                lodtex.text = "Loding";
            }
            lodtex.text += ".";
            t = 0; //每隔0.6秒文本添加一个.表示正在加载
        }
        if (async == null)
        {
            return;
        } //判断文本异步是否执行,否则会报错
        // While allowSceneActivation is false, Unity holds progress at 0.9, so 0.9 means loading
        // has finished and is only waiting to be allowed to activate.
        if (async.progress >= 0.9f&&jiazaigame == true)
        {
            async.allowSceneActivation = true;
        }//当加载度大于等于0.9就加载场景
    }
    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync("town");
        async.allowSceneActivation = false;
        yield return async;
    }

    public void JiaZaiTown()
    {
        se.PlayOneShot(Resources.Load("SE/qrvoice") as AudioClip);
        // The sound plays on every press, but the flag stops a second load from starting.
        if (jiazaigame)
        {
            return;
        }//当为真就跳出函数
        StartCoroutine(LoadScene()); //响应Button
        loding.SetActive(true);
        startui2.SetActive(false);
        jiazaigame = true; //bool为真
    }

    public void Logo()
    {

    }

}
