/*
 * Holds a scene-wide singleton, set in Awake, that gives other code a debug flag and a CanClick
 * switch that starts true.
 */
using UnityEngine;

public class ControllerTool : MonoBehaviour 
{
    public bool isAndroidDebug;

    [HideInInspector]
    public bool CanClick = true;



    static ControllerTool mInstance;

    public static ControllerTool Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        mInstance = this;
    }

}
