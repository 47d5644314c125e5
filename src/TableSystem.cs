/*
 * Registers a "shutdown" handler under the "table" system; the handler stores the message's "min"
 * value and passes it to OnShutdownEvent when there is a subscriber.
 */
using System;
using ValriZo;
public class TableSystem : BaseSystem
{
    public Action<string> OnShutdownEvent;
    public String min = String.Empty;
    public TableSystem(GameClient gameClient)
        : base(gameClient, "table")
    {
    }

    public override void Init()
    {
        Register("shutdown", onShutdownInfo);
    }

    public void onShutdownInfo(JSON data)
    {
        min = data.ToString("min");
        Debug.Log("onShutdownInfo: "+data.serialized);
        if (OnShutdownEvent != null)
        {
            OnShutdownEvent(min);
        }
    }
}
