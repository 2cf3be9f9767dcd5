/*
 * Exposes flags and a counter stored in SaveData, plus the read-only lastConnect time. Only the
 * isUseAdvertising setter calls write(); the other setters just change the field, which reaches
 * storage at the next saveDataBase.
 */
using UnityEngine;
using System;

public partial class SaveInfomation : GameData
{
    /// <summary>
    /// UTC time of the last local save, or DateTime.MinValue before the first one.
    /// </summary>
    public DateTime lastConnect
    {
        get { return this.vSaveData.lastConnect; }
    }

    public bool isUseAdvertising
    {
        get { return vSaveData.isUseAdvertising; }
        set 
        {
            vSaveData.isUseAdvertising = value;
            this.write();
        }
    }

    public bool isTipSkip
    {
        // Read-only here; onTipSkip is the method that sets it.
        get { return this.vSaveData.TipSkip; }
    }

    public bool isEVTip
    {
        get { return this.vSaveData.isEVTip; }
        set { this.vSaveData.isEVTip = value; }
    }

    public bool isReView
    {
        get { return this.vSaveData.isReView; }
        set { this.vSaveData.isReView = value; }
    }

    public bool isMoreGameCheck
    {
        get { return this.vSaveData.isMoreGame; }
        set { this.vSaveData.isMoreGame = value; }
    }

    public bool isFaceBookCheck
    {
        get { return this.vSaveData.isFaceBook; }
        set { this.vSaveData.isFaceBook = value; }
    }

    public ulong buyMeACoffeeCount
    {
        get { return this.vSaveData.buyMeACoffeeCount; }
        set { this.vSaveData.buyMeACoffeeCount = value; }
    }
}
