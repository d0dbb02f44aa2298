/*
 * Steers from Unity's Horizontal and Vertical input axes and polls buttons. Each frame, every
 * registered GameAction whose button went down or up has its matching callback run, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePad : AxisMethod 
{
    public List<GameAction> actions;
    public override void Setup ()
    {
        actions = new List<GameAction>();
    }

    public override void Update ()
    {
        x = Input.GetAxis("Horizontal");
        y = Input.GetAxis("Vertical");

        for(var i = 0; i < actions.Count; i++)
        {
            // A press and release in the same frame fires OnEnter, then OnExit.
            if(Input.GetButtonDown(actions[i].btnName))
            {
                actions[i].OnEnter();
            }
            if(Input.GetButtonUp(actions[i].btnName))
            {
                actions[i].OnExit();
            }
        }
    }
}
