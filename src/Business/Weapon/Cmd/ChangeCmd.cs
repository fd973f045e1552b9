/*
 * Swaps the contents of the two merge slots whose indices are args[0] and args[1], then saves.
 * Either slot may be empty, since null is swapped like any item, and both income timers restart at
 * 0.
 */
using RSG;
using System;
using System.Numerics;

public class ChangeCmd : MsgCmd
{
    public ChangeCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new System.NotImplementedException();
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        SlotInfo from = app.appData.mergeData.slots[(int)args[0]];
        SlotInfo to = app.appData.mergeData.slots[(int)args[1]];
        // cache holds the source item so it survives the first assignment.
        PropItemInfo cache = from.propItemInfo;
        from.propItemInfo = to.propItemInfo;
        from.time = 0;
        from.commit();
        to.propItemInfo = cache;
        to.time = 0;
        to.commit();
        new SaveMergeCmd(app).Send();
        promise.Resolve(null);
        return promise;
    }
}
