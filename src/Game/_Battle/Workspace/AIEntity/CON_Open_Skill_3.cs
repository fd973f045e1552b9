/*
 * True once more wall-clock seconds than skillOpenTimes[3] have passed since the battle's
 * startTime.
 */
using UnityEngine;
using System;

public class CON_Open_Skill_3 : BTPrecondition
{
    public override bool IsTrue(BTWorkData wData)
    {
        AIEntityWorkingData data = wData.As<AIEntityWorkingData>();
        return (DateTime.Now- data.battleData.startTime).TotalSeconds > data.skillOpenTimes[3];
    }
}
