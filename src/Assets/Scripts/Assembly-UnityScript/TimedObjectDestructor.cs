/*
 * Destroys its own GameObject timeOut seconds after Awake, one second by default. If
 * detachChildren is set, the children are unparented first, so destroying the parent does not take
 * them with it.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut;

    public bool detachChildren;

    public TimedObjectDestructor()
    {
        timeOut = 1;
    }

    public virtual void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    public virtual void DestroyNow()
    {
        if (detachChildren) transform.DetachChildren();
        DestroyObject(gameObject);
    }
}
