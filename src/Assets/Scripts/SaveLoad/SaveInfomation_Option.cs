/*
 * Exposes the sound and vibration options; each setter stores the value and calls write(), and
 * onFirstLoad reads sound at startup.
 */
using UnityEngine;

public partial class SaveInfomation : GameData
{
    public bool	sound
	{
		get{    return  vSaveData.option.sound;  }
		set
		{
            vSaveData.option.sound  = value;    
            write();            
		}
	}

    public bool vibator
	{
        get { return vSaveData.option.vibator; }
		set
		{
            vSaveData.option.vibator = value;  
            write();            
		}
	}
}
