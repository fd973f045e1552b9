/*
 * Mediator for the active view. Init wires up the close button, and a close click removes this
 * mediator's system from the stage. DoStop destroys the view's GameObject before the base stop
 * runs.
 */
using UnityEngine;
using RSG;
using UnityEngine.UI;

public class ActiveMediator : BaseMediator
{
    public Image ActiveImg;
    public Sprite[] Sprites = new Sprite[3];
    public Button BtnClose;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnClose, OnBtnCloseClickHandler);
        return base.DoInit();
    }
    public void setData()
    {

    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        GameObject.Destroy(gameObject);
        return base.DoStop();
    }
    void OnBtnCloseClickHandler()
    {
        stage.RemoveBean(system);
    }
}
