/*
 * Holds the two QTE type name strings and an array listing them in that order.
 */
using UnityEngine;

public sealed class HunterUIQteDef
{
    public const string ACTION_BUTTON = "ACTION_BUTTON";
    public const string PEDAL = "PEDAL";

    public static readonly string[] TYPE_ARRAY = { ACTION_BUTTON, PEDAL };
}
