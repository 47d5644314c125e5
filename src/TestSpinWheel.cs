/*
 * Drives slot wheels by hand from OnGUI buttons. Start gives every wheel the same 13 symbol
 * definitions. The Spin button schedules a staggered stop on each wheel once all of them are idle.
 * Each stop picks five random symbols and sends them both to the wheel and to the SymbolAnimCover
 * at the same index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestSpinWheel : MonoBehaviour
{
    public Wheel[] Wheels;
    public SymbolAnimCover[] SymbolAnimCovers;
    public Rect SpinButtonRect = new Rect(0, 0, 100, 40);
    public Rect StopButtonRect = new Rect(0, 40, 100, 40);
    public Rect PlayButtonRect = new Rect(0, 80, 100, 40);

    // Use this for initialization
    void Start()
    {
        Symbol.Infomation[] alls = new Symbol.Infomation[13];
        for (int i = 0; i < alls.Length; i++)
        {
            int order = i;
            Symbol.Types s_type = Symbol.Types.Normal;
            // Orders 0 to 9 stay Normal; 10 is Bonus, 11 is Scatter and 12 is Wild.
            if (order == 12) s_type = Symbol.Types.Wild;
            if (order == 11) s_type = Symbol.Types.Scatter;
            if (order == 10) s_type = Symbol.Types.Bonus;
            alls[i] = new Symbol.Infomation(s_type, order);
        }

        foreach (Wheel wh in Wheels)
        {
            wh.SetupAllSymbol(alls);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    IEnumerator WaitToSpin(Wheel wheel, float waitingTime)
    {
        yield return new WaitForSeconds(waitingTime);

        this.TestSpin(wheel);
    }
    void TestSpin(Wheel wheel)
    {
    }

    IEnumerator WaitToStop(Wheel wheel, SymbolAnimCover cover, float waitingTime)
    {
        yield return new WaitForSeconds(waitingTime);

        this.TestStop(wheel, cover);
    }
    void TestStop(Wheel wheel, SymbolAnimCover cover)
    {
        Symbol.Infomation[] group = new Symbol.Infomation[5];

        for (int i = 0; i < group.Length; i++)
        {
            // The int Random.Range excludes its upper bound, so with 13 sprites the order falls in
            // 0..12.
            int order = Random.Range(0, wheel.Symbols[0].SymbolSpriteTotalNum);
            Symbol.Types s_type = Symbol.Types.Normal;
            if (order == 12) s_type = Symbol.Types.Wild;
            if (order == 11) s_type = Symbol.Types.Scatter;
            if (order == 10) s_type = Symbol.Types.Bonus;

            group[i] = new Symbol.Infomation(s_type, order);
        }

        // The same group goes to the wheel and to its cover, so both show identical symbols.
        wheel.Stop(group);
        cover.ChangeSymbol(group);
    }

    public void TestSpinWheels()
    {
        bool couldSpin = true;
        foreach (Wheel w in Wheels)
        {
            // A single wheel in any state other than Stop blocks the whole spin, so a press while
            // the wheels are moving is ignored.
            if (w.Status != Wheel.State.Stop)
            {
                couldSpin = false;
                break;
            }
        }

        if (true == couldSpin)
        {
            for (int i = 0; i < Wheels.Length; i++)
            {
                TestSpin(this.Wheels[i]);
                // Stops are staggered by 0.15 seconds after a 4 second base: wheel 0 stops at 4.0
                // s, wheel 1 at 4.15 s and wheel 2 at 4.3 s. SymbolAnimCovers is read at the same
                // index, so it needs at least as many entries as Wheels.
                StartCoroutine(this.WaitToStop(this.Wheels[i], this.SymbolAnimCovers[i], 4.0f + ((float)i * 0.15f)));
            }
        }
    }

    void OnGUI()
    {
        if (GUI.Button(SpinButtonRect, "Spin"))
        {
            TestSpinWheels();
        }
        if (GUI.Button(PlayButtonRect, "SymbolAnim"))
        {
            foreach (SymbolAnimCover c in SymbolAnimCovers)
            {
                c.PlayAllSymbolsAnim();
            }
        }
    }
}
