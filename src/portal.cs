/*
 * Trigger zone that shows an interaction prompt while an object tagged "Hero" is inside it. When E
 * is pressed there, it saves settings and loads scene index 1 behind a loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class portal : MonoBehaviour
{
    public GameObject Interact;         //交互标志
    public GameObject LoadScreen;       //UI加载界面
    private bool inArea;                //是否在区域内（碰撞体）

    private void Start()
    {
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && inArea)      //场景进入
        {
            PlayerPrefs.SetInt("State", 1);         //可以知道是从主界面还是大厅进入
            Interact.SetActive(false);              //按下位置变化
            inArea = false;                         // The level loads once; E again does nothing.
            StartCoroutine(LoadLevel());
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            Interact.SetActive(true);       //出现交互标志
            inArea = true;      
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Hero")
        {
            Interact.SetActive(false);      //隐藏交互标志
            inArea = false;
        }
    }

    IEnumerator LoadLevel()     
    {
        LoadScreen.SetActive(true);     //开启加载界面UI
        // Settings are saved before the asynchronous load starts.
        PlayerManager.Instance.SaveSetting();
        AsyncOperation operation = SceneManager.LoadSceneAsync(1);      //将场景导入写成异步方式，目的为显示进度条
        operation.allowSceneActivation =false;      //生成场景时锁定在加载界面
        while (!operation.isDone)
        {
            // With activation held off, Unity stops progress at 0.9 and isDone stays false, so
            // this check is what lets the loop end.
            if (operation.progress >= 0.9f)         //加载完成，但是处于锁定状态....
            {
                operation.allowSceneActivation = true;      //解锁加载完成
            }
            yield return null;
        }
    }
}
