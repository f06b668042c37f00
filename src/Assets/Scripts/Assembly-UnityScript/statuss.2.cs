/*
 * Serializable enum of six actions that pause's ActionUp branches on.
 */
using System;

[System.Serializable]
public enum statuss
{
    Resume,
    Pause,
    Mainmenu,
    Next,
    Replay,
    Next_half,
}
