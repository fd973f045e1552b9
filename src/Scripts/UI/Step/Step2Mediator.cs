/*
 * Handles guide step 2. When shown, it becomes visible but hides its Image and listed objects and
 * fetches the fight UI joystick mediator. Two seconds later it reveals them and freezes joystick
 * updates. Closing cancels a pending reveal and unfreezes the joystick.
 */
using Lib.core.manager;
using Lib.core.ui;
using Lib.ui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Step2Mediator : UIStepBase
{
    JoystickMediator joystickMediator;
    [SerializeField] private List<GameObject> objects;
    protected override void showGuide(params object[] obj)
    {
        int step = (int)obj[0];
        if (IsThisStep(step))
        {
            gameObject.SetActive(true);
            GetComponent<Image>().enabled = false;
            joystickMediator = app.Stage.GetBean<FightUISystem>().GetBean<JoystickMediator>();
            // The child objects stay hidden during the delay so that only the backdrop object is
            // active.
            SetChildActive(false);
            // Invoke finds the method by name, so renaming show would stop the reveal without any
            // compile error.
            Invoke("show", 2);
        }
    }

    private void SetChildActive(bool isShow)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].SetActive(isShow);
        }
    }

    private void show()
    {
        GetComponent<Image>().enabled = true;
        joystickMediator.isCanUpdate = false;
        SetChildActive(true);
    }

    protected override bool IsThisStep(int index)
    {
        // The step is fixed at 2 here, so the serialized step field is ignored.
        return index == 2;
    }

    protected override void close(params object[] obj)
    {
        int step = (int)obj[0];
        if (IsThisStep(step))
        {
            closeSelf(obj);
        }
    }

    protected override void closeSelf(params object[] obj)
    {
        // joystickMediator is null if the step was never shown, and then there is nothing to
        // cancel or restore.
        if (joystickMediator != null)
        {
            CancelInvoke("show");
            joystickMediator.isCanUpdate = true;
        }
        base.closeSelf(obj);
    }
}
