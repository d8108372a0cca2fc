/*
 * Forces the object's local position and scale to IpadPos and IpadScale, each only when its own
 * flag is set.
 */
using UnityEngine;

public class ResetPosAndScale : MonoBehaviour {

    public Vector3 IpadPos;
    public Vector3 IpadScale =  Vector3.one;

    public bool isResetPos = false;
    public bool isResetScale = false;
    // Use this for initialization
	void Awake ()
    {
        Reset();
	}
    void Start() 
    {
        Reset();
    }
    void OnEnable()
    {
        Reset();
    }

    /// <summary>
    /// Runs from Awake, OnEnable and Start, so the values return each time the object is
    /// re-enabled; Unity also calls a method named Reset when the component is added or reset in
    /// the editor.
    /// </summary>
    void Reset()
    {

        Debug.Log("ResetPosAndScaleResetPosAndScale  ResetResetReset");
        if (isResetPos)
        {
            transform.localPosition = IpadPos;
        }

        if (isResetScale)
        {
            transform.localScale = IpadScale;
        }
    }

}
