/// <summary>
/// Holds the fight UI event keys. Each method fires changeProperty with one key, and listeners
/// subscribe through regist using the same string. For example, the plunder screen calls
/// StartResultAction to start the boss result animation, and FightUISystem listens for
/// SHOW_UP_DAN_PANEL.
/// </summary>
public class FightUIData : IData
{
    public const string CHANGE_STAR = "change-star";
    /// <summary>
    /// BossRusultMediator registers this event with the literal string, so the value must not
    /// change.
    /// </summary>
    public const string START_RESULT_ACTION = "start-result-action";
    public const string CHANGE_BOX_EXP = "change-box-exp";
    public const string SHOW_BTN = "show-btn";
    
    public const string ADD_STAR = "add-star";
    public const string REMOVE_STAR = "remove-star";

    public const string ADD_DAN = "add-dan";
    public const string REMOVE_DAN = "remove-dan";

    public const string SHOW_UP_DAN_PANEL = "show-Up-Dan";
    


    public void StartResultAction()
    {
        this.changeProperty(START_RESULT_ACTION);
    }

    public void changeStar()
    {
        this.changeProperty(CHANGE_STAR);
    }

    public void changeBoxExp()
    {
        this.changeProperty(CHANGE_BOX_EXP);
    }
    

    public void addStar()
    {
        this.changeProperty(ADD_STAR);
    }
    public void removeStar()
    {
        this.changeProperty(REMOVE_STAR);
    }

    public void addDan()
    {
        this.changeProperty(ADD_DAN);
    }

    public void removeDan()
    {
        this.changeProperty(REMOVE_DAN);
    }

    public void ShowUpDanPanel()
    {
        this.changeProperty(SHOW_UP_DAN_PANEL);
    }

    
}
