/*
 * Carries the battle type and battle mode into the prepare screen, where BattlePrepareMediator
 * copies them into the loading data.
 */
using UnityEngine;

public class BattlePrepareData : IData
{
    public BattleType battleType;

    public BattleModelType battleModelType;
    public BattlePrepareData(BattleType battleType, BattleModelType battleModelType)
    {
        this.battleType = battleType;
        this.battleModelType = battleModelType;
    }
}
