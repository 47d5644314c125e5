using UnityEngine;

public class TestPrintSomething : MonoBehaviour
{
    public string ShowMessage = "Msg001";
    private Timer _timer = new Timer();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Fires at most once per second; the true flag is passed to IsAbove on every check.
        if (_timer.IsAbove(1f, true))
        {
            print(ShowMessage);
        }
    }

    void OnGUI()
    {
    }
}
