/*
 * Serializable two-value enum with the members next and back.
 */
using System;

[System.Serializable]
public enum Key
{
    next,
    back,
}
