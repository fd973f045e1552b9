/*
 * Setting Id to a different value queues ID_CHANGE with the old and new values, and handlers
 * receive them on commit.
 */
using UnityEngine;

public class TestInfo : IData
{
    public static string ID_CHANGE = "id-change";
    int id;
    public int Id
    {
        set
        {
            if (id != value)
            {
                changeProperty(ID_CHANGE,id,value);
                id = value;
            }
        }
        get
        {
            return id;
        }
    }
}
