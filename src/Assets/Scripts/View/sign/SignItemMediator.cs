/*
 * Drives one day cell of the sign-in panel, graying past days and lighting the day that can be
 * signed next. InitData binds the cell to a day number and the shared SignInfo, and listens for
 * DAY_CHANGE so CheckItemIcon reruns whenever the day advances. DoStop removes the listener.
 */
using RSG;
using UnityEngine;

public class SignItemMediator : BaseMediator
{
    public GameObject SignDay_light;
    public GameObject Black;

    private SignInfo signInfo;
    private SignConfig config;
    private int id = -1;
    private int quality = -1;
    private int index;

    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if(signInfo != null)
        {
            signInfo.unregist(SignInfo.DAY_CHANGE, CheckItemIcon);
        }
        return base.DoStop();
    }

    public void InitData(int index)
    {
        this.index = index;
        signInfo = app.appData.signInfo;
        app.configData.signConfig.TryGetValue(index + 1, out config);

        if (signInfo != null)
        {
            // Unregistering first keeps a single listener if InitData is called again.
            signInfo.unregist(SignInfo.DAY_CHANGE, CheckItemIcon);
            signInfo.regist(SignInfo.DAY_CHANGE, CheckItemIcon);
        }
        CheckItemIcon();
    }

    private void CheckItemIcon(params object[] args)
    {
        // Cell days are 1-based, matching SignInfo.day after a sign. Example with day 3 signed
        // yesterday: cells 1 and 2 are grayed, cell 3 is grayed and unlit, cell 4 is lit, and
        // later cells stay plain.
        int curDay = index + 1;
        if (curDay < signInfo.day)
        {
            Black.SetActive(true);
        }
        else if (curDay == signInfo.day)
        {
            System.DateTime time = new System.DateTime(signInfo.lastSignTime);
            // The cell of the last signed day stays grayed when it was signed today or on an
            // earlier date; only a sign time after today leaves it uncovered.
            if (time.SameDay(System.DateTime.Now) || time.Date < System.DateTime.Now.Date)
            {
                Black.SetActive(true);
                SignDay_light.SetActive(false);
            }
            else
            {
                Black.SetActive(false);
            }
        }
        else
        {
            Black.SetActive(false);
            // Only the cell right after the last signed day lights up, and only when no sign
            // happened today.
            if(curDay == signInfo.day + 1 && !new System.DateTime(app.appData.signInfo.lastSignTime).SameDay(System.DateTime.Now))
            {
                SignDay_light.SetActive(true);
            }
            else
            {
                SignDay_light.SetActive(false);
            }
         }

    }
}
