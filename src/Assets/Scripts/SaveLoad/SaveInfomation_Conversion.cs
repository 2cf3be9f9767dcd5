/*
 * Converts SaveData to and from a compressed JSON string. The string is used both for the local
 * SQLite stream and for a cloud save through GameCenter. The cloud pair uses the same encoding
 * and, on load, replaces SaveData and calls write().
 */
using UnityEngine;
using System;
using utillity;

public partial class SaveInfomation : GameData
{
    private void saveDataToStream()
    {
        // Only moves lastConnect forward, so a stored time that is ahead of the device clock is
        // kept.
        if (this.vSaveData.lastConnect < DateTime.UtcNow)
        {
            this.vSaveData.lastConnect = DateTime.UtcNow;
        }
        string kJson = utillity.sFunction.objectToJson(this.vSaveData);
        this.vSaveStream.vStream = Compress.compressionFromString(kJson);
    }

    private void streamToSaveData()
    {
        // An empty stream leaves the current SaveData in place, which on a first run is the
        // default object.
        if(false == string.IsNullOrEmpty(this.vSaveStream.vStream))
        {
            string vResult = Compress.decompressionFromString(this.vSaveStream.vStream);
            this.vSaveData = utillity.sFunction.jsonToClass<SaveData>(vResult);
        }   
    }

    public void onRequestGameDataSave()
    {
        // Uses the same encoding as the local stream, but lastConnect is not refreshed here.
        string kSaveData = utillity.sFunction.objectToJson(this.vSaveData);
        kSaveData = Compress.compressionFromString(kSaveData);
        string dtStr = @global.sFunction.toString("DigHero {0}", DateTime.Now.ToString());
        GameCenter.GameCenter.requestSave(true, "DigHero", "DigHero", dtStr, kSaveData, string.Empty, this.onReciverGameDataSave);
    }

    private void onReciverGameDataSave(DevicePluginStream.ResponesStream _origin, bool _value)
    {
        if (_value)
        {
            // _origin is not read; only the success flag decides which message is shown.
            E_OkBox.create(string.Empty, "Save Success");
        }
        else
        {
            E_OkBox.create(string.Empty, "Save Failed");
        }
    }

    public void onRequestGameDataLoad()
    {
        GameCenter.GameCenter.requestLoad(true, "DigHero", "DigHero", this.onReciverGameDataLoad);
    }

    private void onReciverGameDataLoad(string _value)
    {
        if(string.IsNullOrEmpty(_value))
        {
            E_OkBox.create(string.Empty, "Load Failed");
            return;
        }
        // The success message is created before the data is decoded and parsed.
        E_OkBox.create(string.Empty, "Load Success");
        string vResult = Compress.decompressionFromString(_value);
        this.vSaveData = utillity.sFunction.jsonToClass<SaveData>(vResult);
        write();
    }
}
