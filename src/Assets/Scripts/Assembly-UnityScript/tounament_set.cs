/*
 * Component with empty Start and Update methods; it does no work.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class tounament_set : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
