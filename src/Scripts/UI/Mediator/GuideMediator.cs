/*
 * Gathers the guide step panels under this object. On init, each direct child that has a
 * UIStepBase is indexed by its StepName and registered with the owning system, so it goes through
 * the same init, start and stop cycle. Stopping destroys the whole overlay.
 */
using Lib.core.manager;
using Lib.core.ui;
using RSG;
using System.Collections.Generic;
using UnityEngine;

public class GuideMediator : BaseMediator
{
    private Dictionary<string, UIStepBase> stepData = new Dictionary<string, UIStepBase>();
    public override IPromise DoInit()
    {
        var childCount = this.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            UIStepBase step = this.transform.GetChild(i).gameObject.GetComponent<UIStepBase>();
            if (step != null)
            {
                // Dictionary.Add throws if two children have the same StepName.
                stepData.Add(step.StepName, step);
                system.AddMediator(step);
            }
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }
}
