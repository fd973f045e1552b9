/*
 * Queues yes/no popups and shows them one at a time on a single AlertMediator node. Show appends
 * to msgs and displays at once only when the node is inactive. Each button runs the current
 * callback with true or false, then ShowNext either takes the oldest waiting entry or hides the
 * node.
 */
using System;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class AlertInfo
{
    public string content;
    public Action<bool> callBack;


    public  AlertType alertType;

    public AlertInfo(string _content, Action<bool> _callBack,  AlertType _alertType)
    {
        content = _content;
        callBack = _callBack;
        alertType = _alertType;
    }
}


public class AlertMediator : MonoBehaviour
{
    public Text content;
    public Button noBtn;
    public Button yesBtn;
}

public class AlertSystem
{
    // 顶层弹窗
    AlertMediator mediator;

    AlertInfo currentInfo;

    List<AlertInfo> msgs = new List<AlertInfo>();

    public AlertSystem(GameObject node)
    {
        mediator = node.GetComponent<AlertMediator>();
        // Starts hidden so the first Show displays at once.
        mediator.gameObject.SetActive(false);

        mediator.noBtn.onClick.AddListener(OnNoBtnClick);
        mediator.yesBtn.onClick.AddListener(OnYesBtnClick);


    }

    private void OnNoBtnClick()
    {
        if (currentInfo != null)
        {
            // Runs before ShowNext, so a Show call made inside the callback is queued and then
            // displayed by that same ShowNext.
            currentInfo.callBack(false);
        }
        currentInfo = null;
        ShowNext();
    }

    private void OnYesBtnClick()
    {
        if (currentInfo != null)
        {
            currentInfo.callBack(true);
        }
        currentInfo = null;
        ShowNext();
    }

    public void Show(string msg, Action<bool> callBack, AlertType type = AlertType.Normal)
    {
        msgs.Add(new AlertInfo(msg, callBack, type));
        if (!mediator.gameObject.activeSelf)
        {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        if (msgs.Count == 0)
        {
            mediator.gameObject.SetActive(false);
        }
        else if (msgs.Count > 0)
        {
            currentInfo = msgs[0];
            msgs.RemoveAt(0);

            mediator.gameObject.SetActive(true);
            mediator.content.text = currentInfo.content;
            // Single alerts hide the no button, leaving yes as the only answer.
            mediator.noBtn.gameObject.SetActive(currentInfo.alertType != AlertType.Single);
        }
    }
}
