/*
 * Makes the parent Text flash. It adds an equal gray offset to the text color, and to the Outline
 * color if present, stepping up and back down. It starts after a given delay and waits 0.035
 * seconds between steps. The original colors are captured at each DoAction call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextExposureAction : BaseMediator, ExposureAction
{
    private Text text;
    private Outline outline;

    private Color originalColor;
    private Color outlineOriginalColor;
  
    void Awake()
    {
        // The Text and Outline are read from the parent, so this component must sit on a child of
        // the label.
        text = transform.parent.GetComponent<Text>();
        outline = transform.parent.GetComponent<Outline>();
    }

    [ContextMenu("do action")]
    public void DoAction(float delaytime = 0)
    {
        originalColor = text.color;

        if (outline != null)
        {
            outlineOriginalColor = outline.effectColor;
        }

        StartCoroutine(Action(delaytime));
    }

    IEnumerator Action(float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        var addColor = new Color(0, 0, 0, 0);
        // Rising steps: i = 0, 50, 100, 150, 200, 250, so the gray offset goes from 0 to about
        // 0.98 over six steps.
        for (int i = 0; i < 255; i += 50)
        {
            var n = i / 255f;
            addColor.r = n;
            addColor.g = n;
            addColor.b = n;

            text.color = originalColor + addColor;

            if (outline != null)
            {
                outline.effectColor = outlineOriginalColor + addColor;
            }
            yield return new WaitForSeconds(0.035f);
        }

        // Falling steps: i = 255, 204, 153, 102, 51, 0. The last step adds 0, which restores the
        // captured colors exactly.
        for (int i = 255; i >= 0; i -= 51)
        {
            var n = i / 255f;
            addColor.r = n;
            addColor.g = n;
            addColor.b = n;

            text.color = originalColor + addColor;

            if (outline != null)
            {
                outline.effectColor = outlineOriginalColor + addColor;
            }
            yield return new WaitForSeconds(0.035f);
        }

        yield return null;
    }
}
