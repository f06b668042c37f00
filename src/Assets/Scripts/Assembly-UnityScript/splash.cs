/*
 * Immediately loads the mainmenu scene on Start; Update does nothing.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class splash : MonoBehaviour
{
    public virtual void Start()
    {
        Application.LoadLevel("mainmenu");
    }

    public virtual void Update()
    {
    }
}
