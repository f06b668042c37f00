/*
 * Serializable enum of six button actions; play_Match's ActionUp branches on these values.
 */
using System;

[System.Serializable]
public enum Statuss
{
    Play_quick_match,
    Play_Status,
    Play_Tmatch,
    Play_Qmatch,
    Back,
    New_tounament,
}
