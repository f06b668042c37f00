/*
 * Serializable three-state enum: oddefault, oplayer_in and oplayer_out.
 */
using System;

[System.Serializable]
public enum atn_oplayermation
{
    oddefault,
    oplayer_in,
    oplayer_out,
}
