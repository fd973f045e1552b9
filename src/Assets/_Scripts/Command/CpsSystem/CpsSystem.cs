// Stand-in for the analytics service behind the CPS events: there is none here, so each event is written to the log.
public class CpsSystem
{
    public void EventRequest(string id, string val = "1")
    {
        AppLog.Log("cps event " + id + " = " + val);
    }

    public void ExtraRequest(string id, string val = "1")
    {
        AppLog.Log("cps extra " + id + " = " + val);
    }
}
