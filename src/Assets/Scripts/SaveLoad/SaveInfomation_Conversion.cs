using UnityEngine;
using System;
using utillity;

public partial class SaveInfomation : GameData
{
    private void saveDataToStream()
    {
        if (this.vSaveData.lastConnect < DateTime.UtcNow)
        {
            this.vSaveData.lastConnect = DateTime.UtcNow;
        }
        string error = global::utillity.sFunction.objectToJson(this.vSaveData);
        this.vSaveStream.vStream = global::utillity.Compress.compressionFromString(error);
    }

    private void streamToSaveData()
    {
        if(false == string.IsNullOrEmpty(this.vSaveStream.vStream))
        {
            string vResult = Compress.decompressionFromString(this.vSaveStream.vStream);
            this.vSaveData = global::utillity.sFunction.jsonToClass<SaveData>(vResult);
        }   
    }

    public void onRequestGameDataSave()
    {
        string error = global::utillity.sFunction.objectToJson(this.vSaveData);
        error = Compress.compressionFromString(error);
        DateTime dt = System.DateTime.Now;
        string dtStr = @global.sFunction.toString("DigHero {0}", dt.ToString());
        GameCenter.GameCenter.requestSave(true, "DigHero", "DigHero", dtStr, error, string.Empty, this.onReciverGameDataSave);
    }

    private void onReciverGameDataSave(DevicePluginStream.ResponesStream _origin, bool _value)
    {
        if (_value)
        {
            E_OkBox.create(string.Empty, "Save Success");
        }
        else
        {
            E_OkBox.create(string.Empty, "Save Failed");
        }
    }

    public void onRequestGameDataLoad()
    {
        string error = global::utillity.sFunction.objectToJson(this.vSaveData);
        error = Compress.compressionFromString(error);
        GameCenter.GameCenter.requestLoad(true, "DigHero", "DigHero", this.onReciverGameDataLoad);
    }

    private void onReciverGameDataLoad(string _value)
    {
        if(string.IsNullOrEmpty(_value))
        {
            E_OkBox.create(string.Empty, "Load Failed");
            return;
        }
        E_OkBox.create(string.Empty, "Load Success");
        string vResult = Compress.decompressionFromString(_value);
        this.vSaveData = global::utillity.sFunction.jsonToClass<SaveData>(vResult);
        write();
    }
}
