/*
 * FlightBoxData carries one event key, START_UPDATE_TIME, which restarts the flight box countdown.
 * FlightBox raises that key through OnActionOver, using the same mark-and-commit sequence as the
 * box click.
 */
using UnityEngine;

public class FlightBoxData : IData
{
    public const string START_UPDATE_TIME = "start-update-time";

    public void StartUpdateTime()
    {
        changeProperty(START_UPDATE_TIME);
    }


}

public class FlightBox : BaseMediator{
    private FlightBoxData flightBoxData;
    public override RSG.IPromise DoInit()
    {
        flightBoxData = systemData as FlightBoxData;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }


    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    /// <summary>
    /// Both the change mark and the commit run here; FlightBoxMediator listens for
    /// START_UPDATE_TIME on this same data.
    /// </summary>
    public void OnActionOver()
    {
        flightBoxData.StartUpdateTime();
        flightBoxData.commit();
    }
}
