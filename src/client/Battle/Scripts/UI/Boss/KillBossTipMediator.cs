/*
 * Shows a kill tip with a name, then removes itself from its system two seconds after starting;
 * stopping destroys the tip's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillBossTipMediator : BaseMediator
{
    [SerializeField]
    Text name;

    private BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Invoke finds the method by its name string, so renaming hide would stop the tip from
        // closing.
        Invoke("hide", 2);

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    public void setName(string name)
    {
        this.name.text = name;
    }

    public void hide()
    {
        system.RemoveBean(this);
    }
}
