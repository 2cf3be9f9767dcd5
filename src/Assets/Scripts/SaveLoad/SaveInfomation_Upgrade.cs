/*
 * Stores one upgrade grade per type and raises that grade each time the type is pushed.
 */
using UnityEngine;

public partial class SaveInfomation : GameData
{
    public SaveInfomation.Upgrade getUpgradeFromType(ulong _type)
    {
        SaveInfomation.Upgrade vUpgrade = null;
        for (int i = 0; i < this.vSaveData.upgrades.Count; i++)
        {
            SaveInfomation.Upgrade uTemp = this.vSaveData.upgrades[i];
            if (_type == uTemp.type)
            {
                vUpgrade = uTemp;
                break;
            }
        }

        return vUpgrade;
    }

    /// <summary>
    /// A first push creates the type at grade 2, skipping the class default of 1; later pushes add
    /// one up to a cap of 9, so grades go 2, 3 … 9, 9. No write() is called.
    /// </summary>
    public SaveInfomation.Upgrade pushUpgrade(ulong _type)
    {
        SaveInfomation.Upgrade vUpgrade = this.getUpgradeFromType(_type);
        if(null == vUpgrade)
        {
            vUpgrade = new SaveInfomation.Upgrade();
            vUpgrade.type = _type;
            vUpgrade.grade = 2;
            this.vSaveData.upgrades.Add(vUpgrade);
        }
        else
        {
            vUpgrade.grade++;
            if (vUpgrade.grade > 9)
            {
                vUpgrade.grade = 9;
            }
        }
        return vUpgrade;
    }
}
