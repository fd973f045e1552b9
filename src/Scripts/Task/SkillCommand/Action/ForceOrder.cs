/// <summary>
/// A skill order with no effect of its own: each frame it adds delta to duration. On completion it
/// fetches a CastOrder from the caster, clears it, gives it this skill and queues it. Subclasses
/// replace the cast order through CreateCastAction.
/// </summary>
public class ForceOrder : SkillOrder
{
    public ForceOrder(BattleData battleData,BattleEntity entity) : base(battleData,entity)
    {
        this.duration = 0;
    }

    public override void frameUpdate(float delta)
    {
        this.duration += delta;
        if(!isStart)
        {
            isStart = true;
            execute();
        }
    }

    public override void execute()
    {
        
    }

    protected override void complete()
    {
        CastOrder castOrder = CreateCastAction();
        castOrder.clear();
        castOrder.skill = skill;
        source.AddOrder(castOrder);
    }

    protected virtual CastOrder CreateCastAction()
    {
        return source.GetOrder<CastOrder>();
    }
}
