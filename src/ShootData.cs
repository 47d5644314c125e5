/*
 * Serializable data records for a shot and for a hit: bullet id and type, bet, credits, seat, and,
 * for hits, the dieFishData array.
 */
using System;
using ValriZo;
using UnityEngine;

[Serializable]
public class ShootData
{
    public double dCredits;
    public string sBulletID;

    public int iBulletType;

    public int iLocationX;
    public int iLocationY;

    public int iBet;
    public int iPlayerID;

    public int iTarget;

    public int iSeatID;
}

[Serializable]
public class HitData
{
    public int iSeatID;

    public double dCredits;

    public string sBulletID;

    public int iBet;
    public DieFishData[] dieFishData;
}

public class WeaponClass
{
}
